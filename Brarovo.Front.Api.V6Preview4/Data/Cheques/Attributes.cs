using System.Xml.Linq;
using Brarovo.Front.Api.V6Preview4.Attributes.JetBrains;

namespace Brarovo.Front.Api.V6Preview4.Data.Cheques
{
	/// <summary>
	/// Содержит используемые для форматирования чека атрибуты.
	/// </summary>
	[PublicAPI]
	public static class Attributes
	{
		/// <summary>
		/// Атрибут авто-ширины ячейки.
		/// </summary>
		[PublicAPI]
		public const string AutoWidth = "autowidth";

		/// <summary>
		/// Атрибут минимальной ширины ячейки.
		/// </summary>
		[PublicAPI]
		public const string MinWidth = "minwidth";

		/// <summary>
		/// Атрибут максимальной ширины ячейки.
		/// </summary>
		[PublicAPI]
		public const string MaxWidth = "maxwidth";

		/// <summary>
		/// Атрибут ширины ячейки.
		/// </summary>
		[PublicAPI]
		public const string Width = "width";

		/// <summary>
		/// Атрибут выравнивания по горизонтали внутри ячейки.
		/// </summary>
		[PublicAPI]
		public const string Align = "align";

		/// <summary>
		/// Атрибут выравнивания по вертикали внутри ячейки.
		/// </summary>
		[PublicAPI]
		public const string VerticalAlign = "valign";

		/// <summary>
		/// Формат значения ячейки.
		/// </summary>
		[PublicAPI]
		public const string Formatter = "formatter";

		/// <summary>
		/// Атрибут междустрочного отступа.
		/// </summary>
		[PublicAPI]
		public const string CellSpacing = "cellspacing";

		/// <summary>
		/// Атрибут объединения ячеек.
		/// </summary>
		[PublicAPI]
		public const string ColumnSpan = "colspan";

		/// <summary>
		/// Атрибут размера шрифта.
		/// </summary>
		[PublicAPI]
		public const string Font = "font";

		/// <summary>
		/// Результат усечения строки по ширине страницы.
		/// </summary>
		[PublicAPI]
		public const string CutText = "cut";

		/// <summary>
		/// Результат разбиения строки произвольной длины на строки заданной максимальной длины.
		/// </summary>
		[PublicAPI]
		public const string SplitText = "split";

		/// <summary>
		/// Результат переноса строки произвольной длины на строки заданной максимальной длины.
		/// </summary>
		[PublicAPI]
		public const string WrapText = "wrap";

		/// <summary>
		/// Атрибут малого размера шрифта, значение.
		/// </summary>
		[PublicAPI]
		public const string SmallFont = "f0";

		/// <summary>
		/// Атрибут среднего размера шрифта, значение.
		/// </summary>
		[PublicAPI]
		public const string MediumFont = "f1";

		/// <summary>
		/// Атрибут большого размера шрифта, значение.
		/// </summary>
		[PublicAPI]
		public const string LargeFont = "f2";

		/// <summary>
		/// Атрибут выравнивания по левому краю, значение.
		/// </summary>
		[PublicAPI, NotNull]
		public static XAttribute AlignLeft
		{
			// Built anew on every read, so two reads give different objects, and a caller that
			// changes Value or removes this attribute from an element cannot affect any other
			// caller. Keep the getter rather than caching one static instance.
			get { return new XAttribute(Align, "left"); }
		}

		/// <summary>
		/// Атрибут выравнивания по правому краю, значение.
		/// </summary>
		[PublicAPI, NotNull]
		public static XAttribute AlignRight
		{
			// A fresh instance per read, as for AlignLeft, so any mutation stays local to one
			// caller.
			get { return new XAttribute(Align, "right"); }
		}

		/// <summary>
		/// Атрибут выравнивания по центру, значение.
		/// </summary>
		[PublicAPI, NotNull]
		public static XAttribute AlignCenter
		{
			// A fresh instance per read; setting its Value never changes later AlignCenter
			// results.
			get { return new XAttribute(Align, "center"); }
		}

		/// <summary>
		/// Атрибут выравнивания по ширине, значение.
		/// </summary>
		[PublicAPI, NotNull]
		public static XAttribute AlignJustify
		{
			// A fresh instance per read, like the other alignment getters.
			get { return new XAttribute(Align, "justify"); }
		}
	}
}
