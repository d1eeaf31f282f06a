using System;
using System.Runtime.Serialization;
using Brarovo.Front.Api.V6Preview4.Attributes.JetBrains;
using Brarovo.Front.Api.V6Preview4.Data.Common;

namespace Brarovo.Front.Api.V6Preview4.Exceptions {
    /// <summary>
    /// Вызывается при попытки выполнить действие, доступное по лицензии выше текущей
    /// </summary>
    [Serializable, PublicAPI]
    public sealed class LicenseRestrictionException : FrontApiException
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        [PublicAPI]
        public LicenseRestrictionException() {}

        /// <summary>
        /// Конструктор с указанием сообщения ошибки
        /// </summary>
        /// <param name="message"> Сообщение </param>
        [PublicAPI]
        public LicenseRestrictionException(string message) : base(message) {}
		
        /// <summary>
        /// Конструктор для сериализации
        /// </summary>
        private LicenseRestrictionException(SerializationInfo info, StreamingContext context) : base(info, context) {}
    }
}
