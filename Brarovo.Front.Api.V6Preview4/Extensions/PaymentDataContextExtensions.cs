using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using Brarovo.Front.Api.V6Preview4.Attributes.JetBrains;

namespace Brarovo.Front.Api.V6Preview4.Extensions
{
	/// <summary>
	/// Данный класс предоставляет расширения для IPayment(Item)DataContext'а
	/// </summary>
	[PublicAPI]
	public static class PaymentDataContextExtensions
	{
		/// <summary>
		/// Максимальная длина строки с сериализованными данными, которая может быть сохранена в IPayment(Item)DataContext
		/// </summary>
		[PublicAPI]
		public const int MaxExternalPaymentItemDataLength = 5000;

		/// <summary>
		/// Сохраняет сериализованную версию объекта <paramref name="data"/> в контекст <paramref name="context"/>.
		/// Восстановить сохраненные данные можно с помощью вызова <see cref="GetRollbackData{T}"/>
		/// </summary>
		/// <param name="context">Контекст</param>
		/// <param name="data">Данные</param>
		[PublicAPI]
		public static void SetRollbackData<T>([NotNull] this IPaymentDataContext context, [CanBeNull] T data) where T : class
		{
			// A null object clears the slot directly instead of being serialized. An empty XML
			// document is never stored for it.
			if (data == null)
			{
				context.SetRollbackData(null);
				return;
			}

			// Omitting the declaration keeps the text shorter against the 5000-character limit.
			// CheckCharacters makes the writer throw on characters illegal in XML rather than
			// store text the reader would reject.
			var xmlWriterSettings = new XmlWriterSettings
			{
				CheckCharacters = true,
				OmitXmlDeclaration = true
			};
			using (var stringWriter = new StringWriter())
			using (var xmlWriter = XmlWriter.Create(stringWriter, xmlWriterSettings))
			{
				var serializer = new XmlSerializer(typeof(T));
				serializer.Serialize(xmlWriter, data);

				var rollbackData = stringWriter.ToString();
				xmlWriter.Close();
				stringWriter.Close();
				// The limit counts UTF-16 characters of the XML text, not bytes. A 5000-character
				// result is stored, while 5001 throws and leaves the previous value untouched.
				if (rollbackData.Length > MaxExternalPaymentItemDataLength)
					throw new ArgumentException("Object to store is too large.", "data");
				context.SetRollbackData(rollbackData);
			}
		}

		/// <summary>
		/// Возвращает сохраненный объект
		/// </summary>
		/// <param name="context">Контекст</param>
		[PublicAPI]
		public static T GetRollbackData<T>([NotNull] this IPaymentDataContext context) where T : class
		{
			var rollbackData = context.GetRollbackData();
			// Null and empty both mean nothing was stored, so null is returned without building a
			// serializer.
			if (String.IsNullOrEmpty(rollbackData))
				return null;

			using (var stringReader = new StringReader(rollbackData))
			{
				var xmlReaderSettings = new XmlReaderSettings { CheckCharacters = true };
				using (var xmlReader = XmlReader.Create(stringReader, xmlReaderSettings))
				{
					// T must match the type used when storing, or Deserialize throws
					// InvalidOperationException.
					var serializer = new XmlSerializer(typeof(T));
					var result = serializer.Deserialize(xmlReader);
					xmlReader.Close();
					stringReader.Close();
					return (T)result;
				}
			}
		}

		/// <summary>
		/// Сохраняет сериализованную версию объекта <paramref name="data"/> в контекст <paramref name="context"/>.
		/// Восстановить сохраненные данные можно с помощью вызова <see cref="GetCustomData{T}"/>
		/// </summary>
		/// <param name="context">Контекст</param>
		/// <param name="data">Данные</param>
		[PublicAPI]
		public static void SetCustomData<T>([NotNull] this IPaymentDataContext context, [CanBeNull] T data) where T : class
		{
			// Custom data follows the same rules as rollback data, but uses its own slot in the
			// context. Both slots share the same length limit.
			if (data == null)
			{
				context.SetCustomData(null);
				return;
			}

			var xmlWriterSettings = new XmlWriterSettings
			{
				CheckCharacters = true,
				OmitXmlDeclaration = true
			};
			using (var stringWriter = new StringWriter())
			using (var xmlWriter = XmlWriter.Create(stringWriter, xmlWriterSettings))
			{
				var serializer = new XmlSerializer(typeof(T));
				serializer.Serialize(xmlWriter, data);

				var extraOperationData = stringWriter.ToString();
				xmlWriter.Close();
				stringWriter.Close();
				if (extraOperationData.Length > MaxExternalPaymentItemDataLength)
					throw new ArgumentException("Object to store is too large.", "data");
				context.SetCustomData(extraOperationData);
			}
		}

		/// <summary>
		/// Возвращает сохраненный объект
		/// </summary>
		/// <param name="context">Контекст</param>
		[PublicAPI]
		public static T GetCustomData<T>([NotNull] this IPaymentDataContext context) where T : class
		{
			var extraOperationData = context.GetCustomData();
			// An empty or missing value returns null, so callers must handle null even after a
			// successful store of null.
			if (String.IsNullOrEmpty(extraOperationData))
				return null;

			using (var stringReader = new StringReader(extraOperationData))
			{
				var xmlReaderSettings = new XmlReaderSettings { CheckCharacters = true };
				using (var xmlReader = XmlReader.Create(stringReader, xmlReaderSettings))
				{
					var serializer = new XmlSerializer(typeof(T));
					var result = serializer.Deserialize(xmlReader);
					xmlReader.Close();
					stringReader.Close();
					return (T)result;
				}
			}
		}
	}
}
