/*
 * A hall-plan element that carries an image as Base64 text. Position, rotation and size are
 * handled by the base class.
 */
using System;


namespace Brarovo.Front.Api.V6Preview4.Data.View {
    /// <summary>Контейнер изображений</summary>
    [Serializable]
    public class RestaurantSectionImage : RestaurantSectionObject {
        /// <summary>Получить закодированное в Base64 изображение</summary>
        public string ImageBodyBase64Coded { get; private set; }

        public RestaurantSectionImage(string imageBase64, int x, int y, int z, double angle, int width, int height)
            : base(x, y, z, angle, width, height) {
            // The string is stored as given, without decoding or checks.
            this.ImageBodyBase64Coded = imageBase64;
        }
    }
}
