/*
 * Converts an XElement to XML text without a declaration and back, reading the text from a named
 * SerializationInfo entry; null passes through both ways, so a null element or a null stored
 * string yields null.
 */
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Linq;
using Brarovo.Front.Api.V6Preview4.Attributes.JetBrains;

namespace Brarovo.Front.Api.V6Preview4.Extensions
{
	/// <summary>
	/// Вспомогательные методы для преобразования XML-элементов в строки и обратно
	/// </summary>
	internal static class SerializationExtensions
	{
		[CanBeNull]
		public static string Serialize([CanBeNull] this XElement source)
		{
			if (source == null)
				return null;
			return source.GetXmlString();
		}

		private static string GetXmlString(this XNode source)
		{
			using (var stringWriter = new StringWriter(CultureInfo.InvariantCulture))
			{
				var xmlWriterSettings = new XmlWriterSettings
				{
					OmitXmlDeclaration = true,
					CheckCharacters = false
				};
				using (var xmlWriter = XmlWriter.Create(stringWriter, xmlWriterSettings))
				{
					source.WriteTo(xmlWriter);
				}
				// This is read after the XmlWriter is disposed, because disposing flushes its
				// buffered output into the StringWriter; reading any earlier could return partial
				// text.
				return stringWriter.ToString();
			}
		}

		[CanBeNull]
		public static XElement Deserialize([NotNull] this SerializationInfo serializationInfo, [NotNull] string name)
		{
			var text = (string)serializationInfo.GetValue(name, typeof(string));
			if (text == null)
				return null;
			return text.Parse();
		}

		private static XElement Parse(this string text)
		{
			using (var stringReader = new StringReader(text))
			{
				// Whitespace-only nodes are dropped, DTDs are parsed with entity expansion capped
				// at 10,000,000 characters, and with no resolver no external resource is loaded.
				var xmlReaderSettings = new XmlReaderSettings
				{
					IgnoreWhitespace = true,
					DtdProcessing = DtdProcessing.Parse,
					MaxCharactersFromEntities = 10000000L,
					XmlResolver = null,
					CheckCharacters = false
				};
				using (var xmlReader = XmlReader.Create(stringReader, xmlReaderSettings))
				{
					return XElement.Load(xmlReader);
				}
			}
		}
	}
}
