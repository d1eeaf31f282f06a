namespace Brarovo.Front.Api.V6Preview4.Data.ProductStocks
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    using Brarovo.Front.Api.V6Preview4.Data.Assortment;

    using Brarovo.Front.Api.V6Preview4.Attributes.JetBrains;

    /// <summary>
    /// Сток товаров в секции выставления.
    /// </summary>
    public interface IProductStock : ISerializable
    {
        /// <summary>
        /// Продукт.
        /// </summary>
        [NotNull]
        IProduct Product { get; }

        /// <summary>
        /// Приготовленные партии продуктов.
        /// </summary>
        [NotNull]
        IReadOnlyList<IProductBatch> Batches { get; }

        /// <summary>
        /// Количество не выставленных порций.
        /// </summary>
        decimal CookDebt { get; }
    }
}
