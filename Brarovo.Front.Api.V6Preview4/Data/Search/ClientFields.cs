namespace Brarovo.Front.Api.V6Preview4.Data.Search
{
    using System;

    /// <summary>
    /// Поля сущности покупателей для поиска.
    /// </summary>
    [Flags]
    public enum ClientFields
    {
        /// <summary>
        /// Имя.
        /// </summary>
        Name = 1 << 0,
        /// <summary>
        /// Номер карты.
        /// </summary>
        CardNumber = 1 << 1,
        /// <summary>
        /// Адрес.
        /// </summary>
        Address = 1 << 2,
        /// <summary>
        /// Телефон.
        /// </summary>
        Phone = 1 << 3,
        /// <summary>
        /// Комментарий.
        /// </summary>
        Comment = 1 << 4,
        /// <summary>
        /// Все поля.
        /// </summary>
        All = Name | CardNumber | Address | Phone | Comment,
    }
}
