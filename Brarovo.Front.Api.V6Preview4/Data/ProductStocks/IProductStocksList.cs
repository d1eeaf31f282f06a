using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Brarovo.Front.Api.V6Preview4.Data.ProductStocks
{
    using Brarovo.Front.Api.V6Preview4.Attributes.JetBrains;

    using Brarovo.Front.Api.V6Preview4.Data.Common;

    /// <summary>
	/// Список стоков продуктов.
	/// </summary>
	public interface IProductStocksList : ISerializable, IEntity
    {
        /// <summary>
        /// Список стоков.
        /// </summary>
        [NotNull]
        IReadOnlyList<IProductStock> Stocks { get; }
    }
}
