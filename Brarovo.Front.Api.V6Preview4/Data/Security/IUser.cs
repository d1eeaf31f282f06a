using System.Runtime.Serialization;

namespace Brarovo.Front.Api.V6Preview4.Data.Security
{
    using Brarovo.Front.Api.V6Preview4.Attributes.JetBrains;

    using Brarovo.Front.Api.V6Preview4.Data.Common;

    /// <summary>
    /// Пользователь
    /// </summary>
    public interface IUser : ISerializable, IEntity
    {
        #region Свойства

        /// <summary>
		/// Имя пользователя
		/// </summary>
        string Name { get; }

        /// <summary>
        /// Session state.
        /// </summary>
        bool IsSessionOpen { get; }

        /// <summary>
        /// The cell phone.
        /// </summary>
        [CanBeNull]
        string CellPhone { get; }

        #endregion
    }
}
