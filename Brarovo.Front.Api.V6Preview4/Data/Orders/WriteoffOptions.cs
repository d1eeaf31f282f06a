using System;

using Brarovo.Front.Api.V6Preview4.Attributes.JetBrains;
using Brarovo.Front.Api.V6Preview4.Data.Security;
using Brarovo.Front.Api.V6Preview4.Exceptions;


namespace Brarovo.Front.Api.V6Preview4.Data.Orders {
    /// <summary>Параметры для удаления позиций из заказа.</summary>
    [Serializable]
    public sealed class WriteoffOptions {
        /// <summary>Возможные типы списания</summary>
        public enum Type {
            /// <summary>Автоматическое списание</summary>
            /// <remarks>Определяется типом исключения и/или параметрами конфигурации</remarks>
            Auto = 0,
            /// <summary>Без списания</summary>
            WithoutWriteoff = 1,
            /// <summary>На себестоимость кафе</summary>
            WriteoffToCafe = 2,
            /// <summary>На официанта сессии</summary>
            WriteoffToWaiter = 3,
            /// <summary>На пользователя, заведшего исключение</summary>
            WriteoffToUser = 4,
        }

        /// <summary>Тип исключения, с помощью которого осуществляется удаление.</summary>
        private readonly IRemovalType removalType;

        /// <summary>Тип списания</summary>
        private readonly Type writeoffType;

        /// <summary>Пользователь, на которого будет проведен возврат.</summary>
        private readonly IUser user;

        /// <summary>Конструктор класса.</summary>
        /// <param name="removalType">Тип исключения.</param>
        /// <param name="writeoffType">Тип списания.</param>
        /// <param name="user">Пользователь, на которого будет проведен возврат.</param>
        private WriteoffOptions(IRemovalType removalType, Type writeoffType, [CanBeNull] IUser user) {
            // Only the static factories call this private constructor, so every instance has
            // passed one of their checks.
            this.removalType = removalType;
            this.writeoffType = writeoffType;
            this.user = user;
        }

        /// <summary>Тип исключения, с помощью которого осуществляется удаление.</summary>
        public IRemovalType RemovalType
        {
            get { return removalType; }
        }

        /// <summary>Тип списания</summary>
        public Type WriteoffType
        {
            get { return writeoffType; }
        }

        /// <summary>Пользователь, на которого будет проведен возврат.</summary>
        [CanBeNull]
        public IUser User
        {
            get { return user; }
        }

        /// <summary>Создает параметры возврата позиций с автоматическим списанием.</summary>
        /// <param name="removalType">Тип исключения.</param>
        /// <param name="defaultWriteoffUser">Пользователь, на которого будет проведен возврат. Может быть опущен при
        /// определении типа списания параметром сервера "Может использоваться сессией", или если тип возврата позиции
        /// не предполагает возврата на сотрудника.</param>
        /// <exception cref="ConstraintViolationException">True, если removalType.WriteoffType равен Type.User и writeoffUser равен null
        /// или же writeoffUser не имеет открытой сессии.</exception>
        [PublicAPI]
        public static WriteoffOptions Auto([NotNull] IRemovalType removalType, IUser defaultWriteoffUser = null) {
            if (removalType == null) {
                throw new ArgumentNullException("removalType");
            }

            // Equals, not HasFlag: the user is required only when User is the sole allowed
            // write-off type. A value that combines User with other flags skips both checks below
            // and accepts a null user.
            if (removalType.WriteoffType.Equals(Orders.WriteoffType.User)) {
                if (defaultWriteoffUser == null) {
                    throw new ConstraintViolationException("Removal type “{0}” has only available write-off type “{1}”, which has no required user.", removalType.Name, Orders.WriteoffType.User);
                }
                // Null is tested first so that IsSessionOpen is never read on a null user.
                if (!defaultWriteoffUser.IsSessionOpen) {
                    throw new ConstraintViolationException("Selected user “{0}” doesn't have open personal session.", defaultWriteoffUser.Name);
                }
            }

            // The result keeps Type.Auto, and the concrete write-off is determined later by the
            // removal type and configuration. The user may be null here.
            return new WriteoffOptions(removalType, Type.Auto, defaultWriteoffUser);
        }

        /// <summary>Создает параметры возврата позиций без списания.</summary>
        /// <param name="removalType">Тип исключения.</param>
        /// <exception cref="ConstraintViolationException">True, если removalType.WriteoffType не равен Type.None.</exception>
        [PublicAPI]
        public static WriteoffOptions WithoutWriteoff([NotNull] IRemovalType removalType) {
            if (removalType == null) {
                throw new ArgumentNullException("removalType");
            }

            // Requires an exact match with WriteoffType.None, unlike the HasFlag checks in the
            // other factories.
            if (!removalType.WriteoffType.Equals(Orders.WriteoffType.None)) {
                throw new ConstraintViolationException("Removal type “{0}” doesn't allow such write-off type “{1}”.", removalType.Name, Type.WithoutWriteoff);
            }

            // No user is kept, because nothing is written off to a person.
            return new WriteoffOptions(removalType, Type.WithoutWriteoff, null);
        }

        /// <summary>Создает параметры возврата позиций на себестоимость кафе.</summary>
        /// <param name="removalType">Тип исключения.</param>
        /// <exception cref="ConstraintViolationException">True, если removalType.WriteoffType не содержит значение Type.Cafe.</exception>
        [PublicAPI]
        public static WriteoffOptions WriteoffToCafe([NotNull] IRemovalType removalType) {
            if (removalType == null) {
                throw new ArgumentNullException("removalType");
            }

            // HasFlag passes when Cafe is one of several allowed write-off types.
            if (!removalType.WriteoffType.HasFlag(Orders.WriteoffType.Cafe)) {
                throw new ConstraintViolationException("Removal type “{0}” doesn't allow such write-off type “{1}”.", removalType.Name, Type.WriteoffToCafe);
            }

            // User stays null; the target is the cafe, not an employee.
            return new WriteoffOptions(removalType, Type.WriteoffToCafe, null);
        }

        /// <summary>Создает параметры возврата позиций на официанта сессии.</summary>
        /// <param name="removalType">Тип исключения.</param>
        /// <exception cref="ConstraintViolationException">True, если removalType.WriteoffType не содержит значение Type.Waiter.</exception>
        [PublicAPI]
        public static WriteoffOptions WriteoffToWaiter([NotNull] IRemovalType removalType) {
            if (removalType == null) {
                throw new ArgumentNullException("removalType");
            }

            // User stays null for this type; only Auto and WriteoffToUser keep a user.
            if (!removalType.WriteoffType.HasFlag(Orders.WriteoffType.Waiter)) {
                throw new ConstraintViolationException("Removal type “{0}” doesn't allow such write-off type “{1}”.", removalType.Name, Type.WriteoffToWaiter);
            }

            return new WriteoffOptions(removalType, Type.WriteoffToWaiter, null);
        }

        /// <summary>Создает параметры возврата позиций на официанта заказа.</summary>
        /// <param name="removalType">Тип исключения.</param>
        /// <param name="writeoffUser">Пользователь, на которого будет проведен возврат.</param>
        /// <exception cref="ConstraintViolationException">True, если removalType.WriteoffType не содержит значение Type.User,
        /// или если writeoffUser не имеет открытой сессии.</exception>
        [PublicAPI]
        public static WriteoffOptions WriteoffToUser([NotNull] IRemovalType removalType, [NotNull] IUser writeoffUser) {
            if (removalType == null) {
                throw new ArgumentNullException("removalType");
            }
            if (writeoffUser == null) {
                throw new ArgumentNullException("writeoffUser");
            }
            // The session check runs before the removal-type check, so a closed session is
            // reported even when the removal type would also be rejected.
            if (!writeoffUser.IsSessionOpen) {
                throw new ConstraintViolationException("Selected user “{0}” doesn't have open personal session.", writeoffUser.Name);
            }
            if (!removalType.WriteoffType.HasFlag(Orders.WriteoffType.User)) {
                throw new ConstraintViolationException("Removal type “{0}” doesn't allow such write-off type “{1}”.", removalType.Name, Type.WriteoffToUser);
            }

            // This is the only factory that requires a non-null user.
            return new WriteoffOptions(removalType, Type.WriteoffToUser, writeoffUser);
        }
    }
}
