using System;
using System.Runtime.Serialization;
using Brarovo.Front.Api.V6Preview4.Attributes.JetBrains;

namespace Brarovo.Front.Api.V6Preview4.Exceptions
{
    /// <summary>
    /// Вызывается, если в плагине выполняются действия, не разрешённые статусу лицензии
    /// </summary>
    [Serializable, PublicAPI]
    public sealed class InsufficientLicenseException : FrontApiException
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        [PublicAPI]
        public InsufficientLicenseException() {}

        /// <summary>
        /// Конструктор с указанием сообщения ошибки
        /// </summary>
        /// <param name="message"> Сообщение </param>
        [PublicAPI]
        public InsufficientLicenseException(string message) : base(message) {}
		
        /// <summary>
        /// Конструктор с форматированием сообщения ошибки
        /// </summary>
        [StringFormatMethod("messageFormat"), PublicAPI]
        public InsufficientLicenseException(string messageFormat, params object[] args) : base(messageFormat, args) {}

        #region Deserialization constructor

        /// <summary>
        /// The format overload above passes messageFormat and args to the base unchanged. This
        /// constructor only rebuilds state from SerializationInfo and must keep this exact
        /// signature for the runtime to find it.
        /// </summary>
        private InsufficientLicenseException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        #endregion
    }
}
