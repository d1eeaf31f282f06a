using System;
using System.Runtime.Serialization;
using Brarovo.Front.Api.V6Preview4.Attributes.JetBrains;

namespace Brarovo.Front.Api.V6Preview4.Exceptions
{
    /// <summary>
    /// Исключение вызывается при попытке отменить доставку в статусе не "новая".
    /// </summary>
    [Serializable, PublicAPI]
    public sealed class CannotCancelNotNewDeliveryException : EntityUsingException
    {
        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="deliveryId">Идентификатор доставки, с котоорой была попытка взаимодействия.</param>
        [PublicAPI]
        public CannotCancelNotNewDeliveryException(Guid deliveryId) : base(deliveryId)
        {
        }

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="deliveryId">Идентификатор доставки, с котоорой была попытка взаимодействия.</param>
        /// <param name="message">Сообщение об ошибке.</param>
        [PublicAPI]
        public CannotCancelNotNewDeliveryException(Guid deliveryId, string message) : base(deliveryId, message)
        {
        }

        /// <summary>
        /// Конструктор с указанием сообщения ошибки и исключения-первопричины.
        /// </summary>
        /// <param name="deliveryId">Идентификатор доставки, с котоорой была попытка взаимодействия.</param>
        /// <param name="message">Сообщение об ошибке.</param>
        /// <param name="innerException">Исключение-первопричина.</param>
        [PublicAPI]
        public CannotCancelNotNewDeliveryException(Guid deliveryId, string message, Exception innerException) : base(deliveryId, message, innerException)
        {
        }

        /// <summary>
        /// Конструктор для десериализации
        /// </summary>
        private CannotCancelNotNewDeliveryException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
