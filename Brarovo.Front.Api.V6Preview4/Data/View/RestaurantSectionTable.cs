using System;

using Brarovo.Front.Api.V6Preview4.Data.Organization.Sections;


namespace Brarovo.Front.Api.V6Preview4.Data.View {
    /// <summary>Класс, вмещающий в себя стол ресторанного зала.</summary>
    [Serializable]
    public class RestaurantSectionTable : RestaurantSectionObject {
        /// <summary>Получить стол ресторанного зала.</summary>
        public ITable Table { get; private set; }

        /// <summary>Инициализация элемента, содержащего стол.</summary>
        /// <param name="table">Стол, относящийся к секции.</param>
        /// <param name="x">Положение по горизонтали.</param>
        /// <param name="y">Положение по вертикали.</param>
        /// <param name="z">Условное положение по оси Z (пока не используется).</param>
        /// <param name="angle">Угол поворота элемента.</param>
        /// <param name="width">Ширина элемента.</param>
        /// <param name="height">Высота элемента.</param>
        public RestaurantSectionTable(ITable table, int x, int y, int z, double angle, int width, int height)
            : base(x, y, z, angle, width, height) {
            // Table is not null-checked, so a null table is stored as is. The private setter keeps
            // it fixed after construction.
            this.Table = table;
        }
    }
}
