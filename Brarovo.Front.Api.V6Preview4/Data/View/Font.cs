using System;

using Brarovo.Front.Api.V6Preview4.Attributes.JetBrains;


namespace Brarovo.Front.Api.V6Preview4.Data.View {
    /// <summary>Шрифт для элементов ресторанного зала.</summary>
    [Serializable]
    public struct Font {
        /// <summary>Семейство шрифта, в котором этот шрифт представлен.</summary>
        public string FontFamily { get; private set; }

        /// <summary>Размер шрифта.</summary>
        public float Size { get; private set; }

        /// <summary>Получить тему стиля шрифта (например, обычный, полужирный, курсив), которая была применена к этому шрифту.</summary>
        public FontStyle FontStyle { get; private set; }

        /// <summary>Инициализация шрифта.</summary>
        /// <param name="fontFamily">Семейство шрифта.</param>
        /// <param name="size">Размер шрифта.</param>
        /// <param name="fontStyle">Стиль шрифта.</param>
        public Font([NotNull] string fontFamily, float size, FontStyle fontStyle)
            : this() {
            // The this() call zeroes the struct first, so every field is definitely assigned
            // before the auto-property setters run. FontFamily is not null-checked, and
            // default(Font) has a null family.
            this.FontFamily = fontFamily;
            this.Size = size;
            this.FontStyle = fontStyle;
        }
    }
}
