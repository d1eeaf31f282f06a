using System;
using System.Runtime.Serialization;
using Brarovo.Front.Api.V6Preview4.Attributes.JetBrains;

namespace Brarovo.Front.Api.V6Preview4.Exceptions
{
    /// <summary>
    /// Вызывается при нарушении ограничения на сущность (например, если объект <see cref="Data.Assortment.IProduct"/> помечен как неактивный, но его пыриобключили в заказ)
    /// </summary>
    [Serializable, PublicAPI]
    public class ConstraintViolationException : FrontApiException
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="message"> Сообщение </param>
        [PublicAPI]
        public ConstraintViolationException(string message) : base(message) {}

        /// <summary>
        /// Конструктор с форматированием сообщения ошибки
        /// </summary>
        [StringFormatMethod("messageFormat"), PublicAPI]
        public ConstraintViolationException(string messageFormat, params object[] args) : base(messageFormat, args) {}

        /// <summary>
        /// Конструктор с указанием сообщения ошибки и исключения-первопричины
        /// </summary>
        [PublicAPI]
        public ConstraintViolationException(string message, Exception innerException) : base(message, innerException) {}

        /// <summary>
        /// Конструктор для сериализации
        /// </summary>
        protected ConstraintViolationException(SerializationInfo info, StreamingContext context) : base(info, context) {}
    }
}
