using System;
using System.Runtime.Serialization;
using Brarovo.Front.Api.V6Preview4.Attributes.JetBrains;

namespace Brarovo.Front.Api.V6Preview4.Exceptions {
    /// <summary>
    /// Вызывается, если выполнение действия с оплатой прервано по инициативе пользователя.
    /// Плагину взаимодействия слудует проигнорировать данное исключение
    /// </summary>
    [Serializable, PublicAPI]
    public sealed class PaymentActionCancelledException : FrontApiException
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        [PublicAPI]
        public PaymentActionCancelledException() { }

        /// <summary>
        /// Конструктор для сериализации
        /// </summary>
        private PaymentActionCancelledException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
