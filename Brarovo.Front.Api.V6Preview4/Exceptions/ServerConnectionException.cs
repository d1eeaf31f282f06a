using System;
using System.Runtime.Serialization;
using Brarovo.Front.Api.V6Preview4.Attributes.JetBrains;

namespace Brarovo.Front.Api.V6Preview4.Exceptions
{
    /// <summary>
    /// Вызывается, если в плагине взаимодействия произошла ошибка при работе с сервером
    /// </summary>
    [Serializable, PublicAPI]
    public class ServerConnectionException : FrontApiException
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        [PublicAPI]
        public ServerConnectionException() {}
        
        /// <summary>
        /// Конструктор с указанием сообщения ошибки
        /// </summary>
        /// <param name="message"> Сообщение </param>
        [PublicAPI]
        public ServerConnectionException(string message) : base(message) {}
		        
        /// <summary>
        /// Конструктор с указанием сообщения ошибки и исключения-первопричины
        /// </summary>
        [PublicAPI]
        public ServerConnectionException(string message, Exception innerException) : base(message, innerException) {}
		
        /// <summary>
        /// Конструктор для сериализации
        /// </summary>
        private ServerConnectionException(SerializationInfo info, StreamingContext context) : base(info, context) {}
    }
}
