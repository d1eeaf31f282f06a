using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Brarovo.Front.Api.V6Preview4.Data.PreliminaryOrders
{
    using Brarovo.Front.Api.V6Preview4.Attributes.JetBrains;

    using Brarovo.Front.Api.V6Preview4.Data.Common;

    /// <summary>
	/// Предзаказ
	/// </summary>
	public interface IPreliminaryOrder : ISerializable, IEntity
    {
        #region properties

        /// <summary>
        /// Доставка, дата/время создания.
        /// </summary>
        DateTime CreateTime { get; }

        /// <summary>
        /// Номер.
        /// </summary>
        [CanBeNull]
        string Number { get; }

		/// <summary>
		/// Источник (through braratro.card, individual bar-codes, etc.).
		/// </summary>
		[CanBeNull]
		string OriginName { get; }

        /// <summary>
        /// Продукты.
        /// </summary>
        [NotNull]
        IReadOnlyList<IPreliminaryOrderProductItem> Products { get; }

        #endregion
    }
}
