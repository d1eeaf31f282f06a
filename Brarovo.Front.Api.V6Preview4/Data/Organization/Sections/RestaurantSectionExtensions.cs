using Brarovo.Front.Api.V6Preview4.Attributes.JetBrains;


namespace Brarovo.Front.Api.V6Preview4.Data.Organization.Sections {
    /// <summary>Методы-расширения для схем секций ресторана.</summary>
    public static class RestaurantSectionExtensions {
        /// <summary>Возвращает схему для секции.</summary>
        /// <param name="restaurantSection">Секция.</param>
        /// <param name="operationService">Сервис операций.</param>
        /// <returns>Схема секции, если она существует.</returns>
        [NotNull]
        public static ISectionSchema GetSectionSchema([NotNull] this IRestaurantSection restaurantSection, [NotNull] IOperationService operationService) {
            // Nothing is checked here; a null operationService throws NullReferenceException at
            // this call, and restaurantSection is passed on unchanged.
            return operationService.GetSectionSchemaByRestaurantSection(restaurantSection);
        }

        /// <summary>Возвращает схему для секции.</summary>
        /// <param name="restaurantSection">Секция.</param>
        /// <param name="operationService">Сервис операций.</param>
        /// <returns>Схема секции, если она существует иначе пустая ссылка.</returns>
        [CanBeNull]
        public static ISectionSchema TryGetSectionSchema([NotNull] this IRestaurantSection restaurantSection, [NotNull] IOperationService operationService) {
            // Same delegation, but a null result means the service found no schema for the
            // section.
            return operationService.TryGetSectionSchemaByRestaurantSection(restaurantSection);
        }
    }
}
