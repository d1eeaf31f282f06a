using System;
using System.Runtime.Serialization;
using Brarovo.Front.Api.V6Preview4.Attributes.JetBrains;

namespace Brarovo.Front.Api.V6Preview4.Exceptions {
    /// <summary>
    /// Базовая ошибка в Front API
    /// </summary>
    [Serializable]
    public abstract class FrontApiException : Exception
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        protected FrontApiException() { }
		
        /// <summary>
        /// Конструктор с указанием сообщения ошибки
        /// </summary>
        /// <param name="message"> Сообщение </param>
        protected FrontApiException(string message) : base(message) { }

        /// <summary>
        /// Конструктор с форматированием сообщения ошибки
        /// </summary>
        [StringFormatMethod("messageFormat")]
        protected FrontApiException(string messageFormat, params object[] args) : base(string.Format(messageFormat, args)) {}
		        
        /// <summary>
        /// Конструктор с указанием сообщения ошибки и исключения-первопричины
        /// </summary>
        protected FrontApiException(string message, Exception innerException) : base(message, innerException) { }
		
        /// <summary>
        /// Конструктор для сериализации
        /// </summary>
        protected FrontApiException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }

    /// <summary>
    /// Вызывается, если на сущность кто-то ещё пытается наложить блокировку в момент, когда она уже заблокирована другим.
    /// </summary>
    [Serializable]
    public sealed class EntityAlreadyInUseException : FrontApiException
    {
        #region consructors

        /// <summary>
        /// Конструктор.
        /// </summary>
        public EntityAlreadyInUseException()
        {
        }

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="message">Сообщение.</param>
        public EntityAlreadyInUseException(string message) : base(message)
        {
        }

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="message">Сообщение.</param>
        /// <param name="terminal">Название терминала, владеющего блокировкой.</param>
        /// <param name="user">Пользователь, владеющий блокировкой.</param>
        public EntityAlreadyInUseException(string message, string terminal, Data.Security.IUser user)
            : base(message)
        {
            // Terminal and user go into Exception.Data. The base class serializes Data, so both
            // values survive a round trip without extra fields. Either value may be null, and the
            // properties then return null too.
            this.Data.Add(LockedTerminalNameKey, terminal);
            // If other code later stores a value of another type under this key, the LockedUser
            // cast throws InvalidCastException.
            this.Data.Add(LockedUserKey, user);
        }

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="message">Сообщение.</param>
        /// <param name="innerException">Исключение первопричина.</param>
        public EntityAlreadyInUseException(string message, Exception innerException) : base(message, innerException)
        {
        }

        #endregion
        #region Properties

        /// <summary>
        /// Название терминала, владеющего блокировкой.
        /// </summary>
        [PublicAPI]
        public string LockedTerminalName =>
            this.Data.Contains(LockedTerminalNameKey)
                ? (string) this.Data[LockedTerminalNameKey]
                : null;

        /// <summary>
        /// Пользователь, владеющий блокировкой.
        /// </summary>
        [PublicAPI]
        public Data.Security.IUser LockedUser =>
            this.Data.Contains(LockedUserKey)
                ? (Data.Security.IUser) this.Data[LockedUserKey]
                : null;

        #endregion
        #region deserialization constructor

        /// <summary>
        /// Nothing extra is read here, because the terminal and the user come back through the base
        /// Data.
        /// </summary>
        private EntityAlreadyInUseException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        #endregion
        #region Data

        /// <summary>
        /// Callers who read Data directly see these keys, and deserialized instances are looked up
        /// by them. Renaming a key loses the value carried by payloads written with the old name.
        /// </summary>
        private const string LockedTerminalNameKey = "lockedTerminalName";
        private const string LockedUserKey = "lockedUser";

        #endregion
    }


    /// <summary>
    /// Вызывается, если сущность ушла из БД до или во время выполнения действия
    /// </summary>
    [Serializable]
    public sealed class EntityNotFoundException : EntityUsingException
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="entityId">ID сущности</param>
        /// <param name="entityType">Тип сущности</param>
        public EntityNotFoundException(Guid entityId, Type entityType) : base(entityId, "{0} with id {1} not found.", entityType.Name, entityId) {}
        
        /// <summary>
        /// Конструктор с форматированием сообщения ошибки
        /// </summary>
        [StringFormatMethod("messageFormat")]
        public EntityNotFoundException(Guid entityId, string messageFormat, params object[] args) : base(entityId, messageFormat, args) {}
		
        /// <summary>
        /// Конструктор для сериализации
        /// </summary>
        private EntityNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context) {}
    }

    /// <summary>
    /// Вызывается, если произошла ошибка во время работы с некорректно настроенной сущностью "Тип оплаты"
    /// </summary>
    [Serializable]
    public sealed class PaymentTypeConfigurationException : FrontApiException
    {
        #region Properties

        /// <summary>
        /// Идентификатор неконфигурированного типа оплаты.
        /// </summary>
        [PublicAPI]
        public Guid PaymentTypeId
        {
            get { return paymentTypeId; }
        }

        #endregion
        #region consructors

        /// <summary>
        /// Конструктор.
        /// </summary>
        public PaymentTypeConfigurationException(Guid paymentTypeId, string message) : base(message)
        {
            // Guid.Empty is stored as given; no check is made.
            this.paymentTypeId = paymentTypeId;
        }

        #endregion
        #region deserialization constructor

        private PaymentTypeConfigurationException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // The name must match the one written in GetObjectData. GetValue throws
            // SerializationException if the entry is absent.
            paymentTypeId = (Guid)info.GetValue("PaymentTypeId", typeof(Guid));
        }

        /// <summary>
        /// Сохраняет идентификатор типа оплаты вместе с данными исключения.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The base call runs first, so the message, the inner exception and Data are written
            // alongside the id.
            base.GetObjectData(info, context);
            info.AddValue("PaymentTypeId", paymentTypeId);
        }

        #endregion
        #region fields

        /// <summary>
        /// Readonly, so only the public and the deserialization constructors set it.
        /// </summary>
        private readonly Guid paymentTypeId;

        #endregion
    }


    /// <summary>
    /// Вызывается, если у пользователя нет прав на совершение действия
    /// </summary>
    [Serializable, PublicAPI]
    public sealed class PermissionDeniedException : FrontApiException
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        [PublicAPI]
        public PermissionDeniedException() {}
		
        /// <summary>
        /// Конструктор с указанием сообщения ошибки
        /// </summary>
        /// <param name="message"> Сообщение </param>
        [PublicAPI]
        public PermissionDeniedException(string message) : base(message) {}
		        
        /// <summary>
        /// Конструктор с указанием сообщения ошибки и исключения-первопричины
        /// </summary>
        [PublicAPI]
        public PermissionDeniedException(string message, Exception innerException) : base(message, innerException) {}
		
        /// <summary>
        /// Конструктор для сериализации
        /// </summary>
        private PermissionDeniedException(SerializationInfo info, StreamingContext context) : base(info, context) {}
    }

    /// <summary>
    /// Вызывается, если персональная сессия еще не открыта.
    /// </summary>
    [Serializable, PublicAPI]
    public class UserPersonalSessionNotOpenedException : Exception
    {
        /// <summary>
        /// Конструктор.
        /// </summary>
        [PublicAPI]
        public UserPersonalSessionNotOpenedException() { }

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="message">Сообщение об ошибке.</param>
        [PublicAPI]
        public UserPersonalSessionNotOpenedException(string message) : base(message) { }

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="message">Сообщение об ошибке.</param>
        /// <param name="innerException">Исключение-первопричина.</param>
        [PublicAPI]
        public UserPersonalSessionNotOpenedException(string message, Exception innerException) : base(message, innerException) { }

        /// <summary>
        /// Конструктор для сериализации
        /// </summary>
        private UserPersonalSessionNotOpenedException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
