using System;
using System.Runtime.Serialization;
using Brarovo.Front.Api.V6Preview4.Attributes.JetBrains;

namespace Brarovo.Front.Api.V6Preview4.Exceptions {
    /// <summary>
    /// Вызывается, если произошла ошибка при выполнении действия в плагине по оплате
    ///KeepConsistencyAndShowErrorMessage - если в плагине есть данные которые консистентны только при текущем
    /// состоянии заказа и не консистентны при отличном, вызываем это исключение. Оплата откатится и покажется ошибка
    /// </summary>
    [Serializable, PublicAPI]
    public sealed class PaymentActionFailedException : FrontApiException
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        [PublicAPI]
        public PaymentActionFailedException() { }

        /// <summary>
        /// Конструктор с указанием сообщения ошибки
        /// </summary>
        /// <param name="message"> Сообщение </param>
        [PublicAPI]
        public PaymentActionFailedException(string message) : base(message) { }

        /// <summary>
        /// Конструктор для сериализации
        /// </summary>
        private PaymentActionFailedException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
