using System;
using System.Runtime.Serialization;
using Brarovo.Front.Api.V6Preview4.Attributes.JetBrains;

namespace Brarovo.Front.Api.V6Preview4.Exceptions
{
    /// <summary>
    /// Исключение вызывается при попытке использовать неактивный блюдо или идентификатор не указывающие на существующие анонсированные блюда.
    /// </summary>
    [Serializable]
    public sealed class CannotUseInactiveEntityException : EntityUsingException
    {
        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="entityId">Идентификатор неактивной сущности, с которой была попытка взаимодействия.</param>
        /// <param name="message">Сообщение об ошибке.</param>
        public CannotUseInactiveEntityException(Guid entityId, string message) : base(entityId, message)
        {
        }

        #region deserialization constructor

        /// <summary>
        /// The serialization runtime finds this constructor by reflection, so private access is
        /// enough. The sealed class leaves no subclass needing a protected one.
        /// </summary>
        private CannotUseInactiveEntityException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        #endregion
    }
}
