using System;

namespace DalroFen.BrarovoApi
{
    /// <summary>
    /// Модель оплаты заказа в braratro
    /// </summary>
    public class BraratroPayment
    {
        /// <summary>
        /// The paymentId argument is stored as PaymentTypeId. All values are set only here, so a
        /// payment cannot change after construction.
        /// </summary>
        public BraratroPayment(Guid paymentId, decimal amount, bool isProcessed, object additionalData)
        {
            PaymentTypeId = paymentId;
            Amount = amount;
            AdditionalData = additionalData;
            IsProcessed = isProcessed;
        }

        /// <summary>
        /// ИД типа оплаты
        /// </summary>
        public Guid PaymentTypeId { get; }
        /// <summary>
        /// Сумма оплаты
        /// </summary>
        public decimal Amount { get; }
        /// <summary>
        /// Признак оплаты
        /// </summary>
        public bool IsProcessed { get; }
        /// <summary>
        /// Дополнительная информация
        /// </summary>
        public object AdditionalData { get; }
    }
}
