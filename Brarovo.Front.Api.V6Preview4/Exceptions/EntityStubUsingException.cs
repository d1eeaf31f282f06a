using System;
using System.Runtime.Serialization;
using Brarovo.Front.Api.V6Preview4.Data.Common;

namespace Brarovo.Front.Api.V6Preview4.Exceptions
{
    /// <summary>
    /// Исключение вызывается при попытке использовать заглушку <see cref="IEntityStub"/> сущности за пределами события <see cref="IEntityStub.Requested"/>.
    /// </summary>
    [Serializable]
    public sealed class EntityStubUsingException : FrontApiException
    {
        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="message">Сообщение.</param>
        public EntityStubUsingException(string message) : base(message)
        {
        }

        #region deserialization constructor

        /// <summary>
        /// Only the message travels with this exception. It declares no fields, so the base
        /// restores everything on deserialization.
        /// </summary>
        private EntityStubUsingException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        #endregion
    }
}
