namespace Brarovo.Front.Api.V6Preview4.Data.Payments
{
    using Brarovo.Front.Api.V6Preview4.Attributes.JetBrains;

    /// <summary>
    /// Тип оплаты.
    /// </summary>
    [PublicAPI]
    public enum PaymentTypeKind
    {
        /// <summary>
        /// Unknown.
        /// </summary>
        [PublicAPI]
        Unknown,

        /// <summary>
        /// Cash.
        /// </summary>
        [PublicAPI]
        Cash,

        /// <summary>
        /// Card.
        /// </summary>
        [PublicAPI]
        Card,

        /// <summary>
        /// Credit.
        /// </summary>
        [PublicAPI]
        Credit,

        /// <summary>
        /// Writeoff.
        /// </summary>
        [PublicAPI]
        Writeoff,

        /// <summary>
        /// Voucher.
        /// </summary>
        [PublicAPI]
        Voucher,

        /// <summary>
        /// Внешний (платежи через шлюзы типа Card Service и.т.д..).
        /// </summary>
        [PublicAPI]
        External,

        /// <summary>
        /// SmartSale payment.
        /// </summary>
        [PublicAPI]
        SmartSale,

        /// <summary>
        /// Sberbank payment.
        /// </summary>
        [PublicAPI] 
        Sberbank,

        /// <summary>
        /// Oplata s karty (Oplata karty) payment.
        /// </summary>
        [PublicAPI] 
        Trpos,
    }
}
