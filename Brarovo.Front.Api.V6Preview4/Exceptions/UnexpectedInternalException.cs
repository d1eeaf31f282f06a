using System;
using System.Runtime.Serialization;
using Brarovo.Front.Api.V6Preview4.Attributes.JetBrains;

namespace Brarovo.Front.Api.V6Preview4.Exceptions {
    /// <summary>
    /// Вызывается, если произошла непредвиденная внутренняя ошибка
    /// </summary>
    [Serializable, PublicAPI]
    public sealed class UnexpectedInternalException : FrontApiException
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        [PublicAPI]
        public UnexpectedInternalException() {}
		
        /// <summary>
        /// Конструктор с указанием сообщения ошибки
        /// </summary>
        /// <param name="message"> Сообщение </param>
        [PublicAPI]
        public UnexpectedInternalException(string message) : base(message) {}
		        
        /// <summary>
        /// Конструктор с указанием сообщения ошибки и исключения-первопричины
        /// </summary>
        [PublicAPI]
        public UnexpectedInternalException(string message, Exception innerException) : base(message, innerException) {}
		
        /// <summary>
        /// Конструктор для сериализации
        /// </summary>
        private UnexpectedInternalException(SerializationInfo info, StreamingContext context) : base(info, context) {}
    }
}
