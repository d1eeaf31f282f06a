using System;

using Brarovo.Front.Api.V6Preview4.Attributes.JetBrains;


namespace Brarovo.Front.Api.V6Preview4.Data.Common {
    /// <summary>Данные для события «Изменение регистрации внешней операции» </summary>
    [PublicAPI]
    public sealed class ExternalOperationChangedEventArgs {
        /// <summary>Имя сервиса</summary>
        [NotNull, PublicAPI]
        public string ServiceName { get; }

        /// <summary>Название операции</summary>
        [NotNull, PublicAPI]
        public string OperationName { get; }

        /// <summary>Происходит регистрация (регистрация/отмена регистрации) операции</summary>
        [PublicAPI]
        public bool Registered { get; }

        /// <summary>Данные для события «Изменение регистрации внешней операции»</summary>
        /// <param name="serviceName">Name of the service.</param>
        /// <param name="operationName">Name of the operation.</param>
        /// <param name="registered">if set to true [registered].</param>
        public ExternalOperationChangedEventArgs([NotNull] string serviceName, [NotNull] string operationName, bool registered) {
            // Only null is rejected; empty or whitespace names pass through unchanged.
            if (serviceName == null) {
                throw new ArgumentNullException("serviceName");
            }

            if (operationName == null) {
                throw new ArgumentNullException("operationName");
            }

            // Values are stored as given and stay fixed, since every property is get-only.
            ServiceName = serviceName;
            OperationName = operationName;

            // True marks a registration and false its cancellation, so one class carries both
            // events.
            Registered = registered;
        }
    }
}
