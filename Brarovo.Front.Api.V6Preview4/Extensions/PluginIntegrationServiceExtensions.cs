using System;
using Brarovo.Front.Api.V6Preview4.Attributes.JetBrains;
using Brarovo.Front.Api.V6Preview4.UI;

namespace Brarovo.Front.Api.V6Preview4.Extensions
{
	/// <summary>
	/// Данный класс предоставляет расширения для IPluginIntegrationService
	/// </summary>
	public static class PluginIntegrationServiceExtensions
	{
		/// <summary>
		/// Добавляет кнопку плагина с обработчиком <paramref name="action"/>
		/// </summary>
		/// <param name="service">Сервис</param>
		/// <param name="caption">Текст в кнопке</param>
		/// <param name="action">Обработчик</param>
		[NotNull, PublicAPI]
		public static IDisposable AddButton(
			[NotNull] this IPluginIntegrationService service,
			[NotNull] string caption,
			[NotNull] Action<IViewManager, IReceiptPrinter, IProgressBar> action)
		{
			// The IDisposable from the service is returned unchanged. Callers therefore hold the
			// same handle the service issued for this button.
			return service.AddButton(new Button(caption, action));
		}
	}
}
