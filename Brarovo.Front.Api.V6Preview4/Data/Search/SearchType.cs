namespace Brarovo.Front.Api.V6Preview4.Data.Search
{
    using Brarovo.Front.Api.V6Preview4.Attributes.JetBrains;

    /// <summary>
    /// Тип поиска.
    /// </summary>
    [PublicAPI]
    public enum SearchType
    {
        /// <summary>
        /// Частичное совпадение в начале строки.
        /// </summary>
        [PublicAPI]
        Prefix,

        /// <summary>
        /// Полное совпадение.
        /// </summary>
        [PublicAPI]
        Equals,
    }
}
