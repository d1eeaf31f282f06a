using System;
using System.Runtime.Serialization;
using Brarovo.Front.Api.V6Preview4.Attributes.JetBrains;
using Brarovo.Front.Api.V6Preview4.Data.Common;

namespace Brarovo.Front.Api.V6Preview4.Exceptions {
    /// <summary>
    /// Вызывается, если произошла ошибка работы с сессией смены
    /// </summary>
    [Serializable, PublicAPI]
    public class CafeSessionException : FrontApiException
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="message"> Сообщение </param>
        [PublicAPI]
        public CafeSessionException(string message) : base(message) {}

        /// <summary>
        /// Конструктор с форматированием сообщения ошибки
        /// </summary>
        [StringFormatMethod("messageFormat"), PublicAPI]
        public CafeSessionException(string messageFormat, params object[] args) : base(messageFormat, args) {}

        /// <summary>
        /// Конструктор с указанием сообщения ошибки и исключения-первопричины
        /// </summary>
        [PublicAPI]
        public CafeSessionException(string message, Exception innerException) : base(message, innerException) {}

        /// <summary>
        /// Конструктор для сериализации
        /// </summary>
        protected CafeSessionException(SerializationInfo info, StreamingContext context) : base(info, context) {}
    }
}
