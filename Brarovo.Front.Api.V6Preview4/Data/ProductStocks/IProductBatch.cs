using System.Runtime.Serialization;

namespace Brarovo.Front.Api.V6Preview4.Data.ProductStocks
{
    using System;

    /// <summary>
    /// Приготовленная партия продукта.
    /// </summary>
    public interface IProductBatch : ISerializable
    {
        /// <summary>
        /// Время выставления.
        /// </summary>
        DateTime CookingTime { get; }

        /// <summary>
        /// Количество.
        /// </summary>
        decimal Amount { get; }
    }
}
