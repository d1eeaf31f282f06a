namespace Brarovo.Front.Api.V6Preview4.Data.PreliminaryOrders
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    using Brarovo.Front.Api.V6Preview4.Data.Assortment;

    using Brarovo.Front.Api.V6Preview4.Attributes.JetBrains;

    /// <summary>
	/// Продукт предзаказа
	/// </summary>
	public interface IPreliminaryOrderProductItem : ISerializable
    {
        /// <summary>
        /// Продукт.
        /// </summary>
        [NotNull]
        IProduct Dish { get; }

        /// <summary>
        /// Количество.
        /// </summary>
        decimal Amount { get; }

        /// <summary>
        /// Размер продукта, может быть равен null.
        /// </summary>
        [CanBeNull]
        IProductSize ProductSize { get; }

        /// <summary>
        /// Модификаторы.
        /// </summary>
        [NotNull]
        IReadOnlyList<IPreliminaryOrderModifierItem> Modifiers { get; }
    }
}
