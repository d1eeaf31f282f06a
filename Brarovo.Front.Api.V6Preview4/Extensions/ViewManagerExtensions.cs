using System;
using System.Collections.Generic;
using System.Linq;
using Brarovo.Front.Api.V6Preview4.Attributes.JetBrains;
using Brarovo.Front.Api.V6Preview4.UI;

namespace Brarovo.Front.Api.V6Preview4.Extensions
{
	/// <summary>
	/// Данный класс предоставляет расширения для IViewManager
	/// </summary>
	public static class ViewManagerExtensions
	{
		/// <summary>
		/// Показать popup, содержащий переданное состояние, и вернуть выбранный объект
		/// </summary>
		/// <param name="title">Заголовок</param>
		/// <param name="input">Состояние</param>
		/// <param name="namingFunc">Функция, возвращающая строковое представление объекта из состояния</param>
		/// <param name="selectedItem">Элемент, выбранный по умолчанию</param>
		/// <param name="buttonWidth">Ширина кнопки</param>
		[PublicAPI]
		public static T ShowChooserPopup<T>(this IViewManager viewManager, string title, [NotNull] IList<T> input, 
			[NotNull] Func<T, string> namingFunc, [CanBeNull] T selectedItem, ButtonWidth buttonWidth = ButtonWidth.Normal)
		{
			if (input == null)
				throw new ArgumentNullException(nameof(input));
			if (namingFunc == null)
				throw new ArgumentNullException(nameof(namingFunc));
			// An empty list returns default(T) without showing any popup.
			if (input.Count == 0)
				return default(T);
			// IndexOf returns -1 when selectedItem is absent from the list, and that value is
			// passed on unchanged.
			var selectedIndex = input.IndexOf(selectedItem);
			var index = viewManager.ShowChooserPopup(title, input.Select(namingFunc).ToList(), selectedIndex, buttonWidth);
			// The names list keeps input order, so a non-negative index maps straight back to
			// input. A negative one yields default(T).
			if (index < 0)
				return default(T);
			return input[index];
		}
	}
}
