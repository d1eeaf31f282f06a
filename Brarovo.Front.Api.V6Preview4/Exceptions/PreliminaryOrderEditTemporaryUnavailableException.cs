/*
 * Exception for when access to a preliminary order is blocked; it carries only a message, and
 * everything else comes from FrontApiException.
 */
using System;
using System.Runtime.Serialization;
using Brarovo.Front.Api.V6Preview4.Attributes.JetBrains;

namespace Brarovo.Front.Api.V6Preview4.Exceptions
{
    /// <summary>
    /// Вызывается, если доступ к предзаказу заблокирован.
    /// </summary>
    [Serializable]
    public sealed class PreliminaryOrderEditTemporaryUnavailableException : FrontApiException
    {
        #region consructors

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="message">Сообщение.</param>
        public PreliminaryOrderEditTemporaryUnavailableException(string message) : base(message)
        {
        }

        #endregion
        #region deserialization constructor

        /// <summary>
        /// Serialization finds this constructor by reflection, so it can stay private in a sealed
        /// class; without it, deserializing the exception fails.
        /// </summary>
        private PreliminaryOrderEditTemporaryUnavailableException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        #endregion
    }
}
