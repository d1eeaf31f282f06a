namespace Brarovo.Front.Api.V6Preview4.Data.Payments
{
    using Brarovo.Front.Api.V6Preview4.Attributes.JetBrains;

    /// <summary>
    /// Supported external id types.
    /// </summary>
    [PublicAPI]
    public enum BraratroNetCardExternalIdType
    {
        /// <summary>
        /// External id type as phone.
        /// </summary>
        [PublicAPI]
        Phone,

        /// <summary>
        /// External id type as card dump from magnet card reader.
        /// </summary>
        [PublicAPI]
        MagnetCard,

        /// <summary>
        /// External id type as sequential number.
        /// </summary>
        [PublicAPI]
        Id,

        /// <summary>
        /// External id type as bar-code.
        /// </summary>
        [PublicAPI]
        Barcode
    }
}
