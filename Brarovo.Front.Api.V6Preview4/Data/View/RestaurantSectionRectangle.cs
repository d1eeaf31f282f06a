using System;


namespace Brarovo.Front.Api.V6Preview4.Data.View {
    /// <summary>Цветной прямоугольник на плане зала. </summary>
    [Serializable]
    public class RestaurantSectionRectangle : RestaurantSectionObject {
        /// <summary>Получить цвет прямоугольника.</summary>
        public Color Color { get; private set; }

        /// <summary>Инициализация прямоугольника.</summary>
        /// <param name="color">Цвет прямоугольника.</param>
        /// <param name="x">Положение по горизонтали.</param>
        /// <param name="y">Положение по вертикали.</param>
        /// <param name="z">Условное положение по оси Z (пока не используется).</param>
        /// <param name="angle">Угол поворота элемента.</param>
        /// <param name="width">Ширина элемента.</param>
        /// <param name="height">Высота элемента.</param>
        public RestaurantSectionRectangle(Color color, int x, int y, int z, double angle, int width, int height)
            : base(x, y, z, angle, width, height) {
            // Color has a private setter, so it is fixed once set. The position and size arguments
            // go to the base constructor unchanged.
            this.Color = color;
        }
    }
}
