using System;
using System.Runtime.Serialization;
using Brarovo.Front.Api.V6Preview4.Attributes.JetBrains;

namespace Brarovo.Front.Api.V6Preview4.Exceptions
{
    /// <summary>
    /// Исключение вызывается при взаимодействии с некоторой сущностью.
    /// </summary>
    [Serializable]
    public class EntityUsingException : FrontApiException
    {
        /// <summary>
        /// Readonly; subclasses such as EntityNotFoundException can set it only through these
        /// constructors.
        /// </summary>
        private readonly Guid entityId;

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="entityId">Идентификатор неактивной сущности, с которой была попытка взаимодействия.</param>
        public EntityUsingException(Guid entityId)
        {
            // No message is passed, so Exception's default text is used.
            this.entityId = entityId;
        }

        /// <summary>
        /// Конструктор с форматированием сообщения ошибки.
        /// </summary>
        /// <param name="entityId">Идентификатор неактивной сущности, с которой была попытка взаимодействия.</param>
        /// <param name="messageFormat">Шаблон сообщения об ошибке.</param>
        /// <param name="args">Форматируемые аргументы.</param>
        [StringFormatMethod("messageFormat")]
        public EntityUsingException(Guid entityId, string messageFormat, params object[] args) : base(string.Format(messageFormat, args))
        {
            // string.Format runs before this body. A bad format or a null messageFormat therefore
            // makes the constructor throw instead of producing this exception.
            this.entityId = entityId;
        }

        /// <summary>
        /// Конструктор с указанием сообщения ошибки и исключения-первопричины.
        /// </summary>
        /// <param name="entityId">Идентификатор неактивной сущности, с которой была попытка взаимодействия.</param>
        /// <param name="message">Сообщение об ошибке.</param>
        /// <param name="innerException">Исключение-первопричина.</param>
        public EntityUsingException(Guid entityId, string message, Exception innerException) : base(message, innerException)
        {
            this.entityId = entityId;
        }

        /// <summary>
        /// Конструктор для сериализации
        /// </summary>
        protected EntityUsingException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // "EntityId" must match GetObjectData. EntityNotFoundException deserializes through
            // this constructor as well, so it gets its id back too.
            entityId = (Guid)info.GetValue("EntityId", typeof(Guid));
        }

        /// <summary>
        /// Сохраняет идентификатор сущности вместе с данными исключения.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The base call runs first, so the message, the inner exception and Data are kept
            // alongside the id.
            base.GetObjectData(info, context);
            info.AddValue("EntityId", entityId);
        }

        /// <summary>
        /// Идентификатор сущности, с которой была попытка взаимодействия.
        /// </summary>
        [PublicAPI]
        public Guid EntityId
        {
            get { return entityId; }
        }
    }
}
