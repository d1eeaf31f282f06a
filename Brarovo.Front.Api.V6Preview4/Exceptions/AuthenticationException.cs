using System;
using System.Runtime.Serialization;
using Brarovo.Front.Api.V6Preview4.Attributes.JetBrains;

namespace Brarovo.Front.Api.V6Preview4.Exceptions
{
    /// <summary>
    /// Вызывается, если в плагине взаимодействия произошла ошибка при аутентификации пользователя на сервере
    /// </summary>
    [Serializable, PublicAPI]
    public sealed class AuthenticationException : FrontApiException
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        [PublicAPI]
        public AuthenticationException() {}
        
        /// <summary>
        /// Конструктор с указанием сообщения ошибки
        /// </summary>
        /// <param name="message"> Сообщение </param>
        [PublicAPI]
        public AuthenticationException(string message) : base(message) {}
		        
        /// <summary>
        /// Конструктор с указанием сообщения ошибки и исключения-первопричины
        /// </summary>
        [PublicAPI]
        public AuthenticationException(string message, Exception innerException) : base(message, innerException) {}
		
        /// <summary>
        /// Конструктор для сериализации
        /// </summary>
        private AuthenticationException(SerializationInfo info, StreamingContext context) : base(info, context) {}
    }
}
