using System;


namespace Brarovo.Front.Api.V6Preview4.Data.View {
    /// <summary>Текстовая метка на плане зала.</summary>
    [Serializable]
    public class RestaurantSectionMark : RestaurantSectionObject {
        /// <summary>Текст метки.</summary>
        public string Text { get; set; }

        /// <summary>Цвет текста метки.</summary>
        public Color Color { get; set; }

        /// <summary>Шрифт метки.</summary>
        public Font Font { get; set; }

        /// <summary>Инициализация текстовой метки.</summary>
        /// <param name="text">Текст метки.</param>
        /// <param name="font">Шрифт.</param>
        /// <param name="color">Цвет текста.</param>
        /// <param name="x">Положение по горизонтали.</param>
        /// <param name="y">Положение по вертикали.</param>
        /// <param name="z">Условное положение по оси Z (пока не используется).</param>
        /// <param name="angle">Угол поворота элемента.</param>
        /// <param name="width">Ширина элемента.</param>
        /// <param name="height">Высота элемента.</param>
        public RestaurantSectionMark(string text, Font font, Color color, int x, int y, int z, double angle, int width, int height)
            : base(x, y, z, angle, width, height) {
            // Text, Font and Color keep public setters and can be changed after construction. Font
            // is a struct, so the mark holds its own copy. Text may be null.
            this.Text = text;
            this.Font = font;
            this.Color = color;
        }
    }
}
