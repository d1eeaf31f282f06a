using System;
using System.Runtime.Serialization;
using Brarovo.Front.Api.V6Preview4.Attributes.JetBrains;

namespace Brarovo.Front.Api.V6Preview4.Exceptions {
    /// <summary>
    /// Вызывается, если в плагине взаимодействия произошла ошибка при создании сущности
    /// </summary>
    [Serializable, PublicAPI]
    public class CannotCreateEntityException : FrontApiException
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        [PublicAPI]
        public CannotCreateEntityException() {}
        
        /// <summary>
        /// Конструктор с указанием сообщения ошибки
        /// </summary>
        /// <param name="message"> Сообщение </param>
        [PublicAPI]
        public CannotCreateEntityException(string message) : base(message) {}
		        
        /// <summary>
        /// Конструктор с указанием сообщения ошибки и исключения-первопричины
        /// </summary>
        [PublicAPI]
        public CannotCreateEntityException(string message, Exception innerException) : base(message, innerException) {}
		
        /// <summary>
        /// Конструктор для сериализации
        /// </summary>
        private CannotCreateEntityException(SerializationInfo info, StreamingContext context) : base(info, context) {}
    }
}
