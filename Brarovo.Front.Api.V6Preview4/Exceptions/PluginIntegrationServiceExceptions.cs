using System;
using System.Runtime.Serialization;
using Brarovo.Front.Api.V6Preview4.Attributes.JetBrains;

namespace Brarovo.Front.Api.V6Preview4.Exceptions
{
    /// <summary>
    /// Вызывается, если произошла ошибка при работе с сервисом интеграции плагина
    /// </summary>
    [Serializable, PublicAPI]
    public class PluginSettingsException : FrontApiException
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        [PublicAPI]
        public PluginSettingsException() { }

        /// <summary>
        /// Конструктор с форматированием сообщения ошибки
        /// </summary>
        [StringFormatMethod("messageFormat"), PublicAPI]
        public PluginSettingsException(string messageFormat, params object[] args) : base(string.Format(messageFormat, args)) { }

        /// <summary>
        /// Конструктор с указанием сообщения ошибки и исключения-первопричины
        /// </summary>
        [PublicAPI]
        public PluginSettingsException(string message, Exception innerException) : base(message, innerException) { }

        /// <summary>
        /// Конструктор для сериализации
        /// </summary>
        private PluginSettingsException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
