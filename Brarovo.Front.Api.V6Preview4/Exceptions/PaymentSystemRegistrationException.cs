using System;
using System.Runtime.Serialization;
using Brarovo.Front.Api.V6Preview4.Attributes.JetBrains;
using Brarovo.Front.Api.V6Preview4.Data.Common;

namespace Brarovo.Front.Api.V6Preview4.Exceptions {
    /// <summary>
    /// Вызывается, если произошла ошибка во время работы с устройством регистрации платежей
    /// </summary>
    [Serializable, PublicAPI]
    public class PaymentSystemRegistrationException : FrontApiException
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        [PublicAPI]
        public PaymentSystemRegistrationException() {}
        
        /// <summary>
        /// Конструктор с форматированием сообщения ошибки
        /// </summary>
        [StringFormatMethod("messageFormat"), PublicAPI]
        public PaymentSystemRegistrationException(string messageFormat, params object[] args) : base(string.Format(messageFormat, args)) {}
		        
        /// <summary>
        /// Конструктор с указанием сообщения ошибки и исключения-первопричины
        /// </summary>
        [PublicAPI]
        public PaymentSystemRegistrationException(string message, Exception innerException) : base(message, innerException) {}
		
        /// <summary>
        /// Конструктор для сериализации
        /// </summary>
        private PaymentSystemRegistrationException(SerializationInfo info, StreamingContext context) : base(info, context) {}
    }
}
