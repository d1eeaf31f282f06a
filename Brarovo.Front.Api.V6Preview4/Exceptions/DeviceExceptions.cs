using System;
using System.Runtime.Serialization;
using Brarovo.Front.Api.V6Preview4.Attributes.JetBrains;

namespace Brarovo.Front.Api.V6Preview4.Exceptions {
    /// <summary>
    /// Вызывается, если произошла ошибка во время взаимодействия с устройством вывода
    /// </summary>
    [Serializable, PublicAPI]
    public class DeviceException : FrontApiException
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        [PublicAPI]
        public DeviceException() {}
        
        /// <summary>
        /// Конструктор с форматированием сообщения ошибки
        /// </summary>
        [StringFormatMethod("messageFormat"), PublicAPI]
        public DeviceException(string messageFormat, params object[] args) : base(string.Format(messageFormat, args)) {}
		        
        /// <summary>
        /// Конструктор с указанием сообщения ошибки и исключения-первопричины
        /// </summary>
        [PublicAPI]
        public DeviceException(string message, Exception innerException) : base(message, innerException) {}
		
        /// <summary>
        /// Конструктор для сериализации
        /// </summary>
        private DeviceException(SerializationInfo info, StreamingContext context) : base(info, context) {}
    }

    /// <summary>
    /// Вызывается, если произошла ошибка во время регистрации устройства вывода (или в процессе выбора зарегистрированного устройства)
    /// </summary>
    [Serializable, PublicAPI]
    public class DeviceRegistrationException : FrontApiException
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        [PublicAPI]
        public DeviceRegistrationException() {}
		
        /// <summary>
        /// Конструктор с форматированием сообщения ошибки
        /// </summary>
        [StringFormatMethod("messageFormat"), PublicAPI]
        public DeviceRegistrationException(string messageFormat, params object[] args) : base(string.Format(messageFormat, args)) {}
		        
        /// <summary>
        /// Конструктор с указанием сообщения ошибки и исключения-первопричины
        /// </summary>
        [PublicAPI]
        public DeviceRegistrationException(string message, Exception innerException) : base(message, innerException) {}
		
        /// <summary>
        /// Конструктор для сериализации
        /// </summary>
        private DeviceRegistrationException(SerializationInfo info, StreamingContext context) : base(info, context) {}
    }
}
