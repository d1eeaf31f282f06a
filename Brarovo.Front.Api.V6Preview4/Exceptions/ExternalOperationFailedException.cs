using System;
using System.Runtime.Serialization;
using System.Security.Permissions;
using Brarovo.Front.Api.V6Preview4.Attributes.JetBrains;

namespace Brarovo.Front.Api.V6Preview4.Exceptions
{
    /// <summary>
    /// Вызывается, если произошла ошибка при выполнении внешней операции модулем взаимодействия.
    /// </summary>
    [Serializable]
    public sealed class ExternalOperationFailedException : FrontApiException
    {
        #region consructors

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="message">Сообщение.</param>
        public ExternalOperationFailedException(string message) : base(message)
        {
        }

        #endregion
        #region deserialization constructor

        /// <summary>
        /// Deserialization only needs the base state because this class stores nothing beyond the
        /// message passed to the public constructor.
        /// </summary>
        private ExternalOperationFailedException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        #endregion
    }
}
