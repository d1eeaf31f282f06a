namespace Brarovo.Front.Api.V6Preview4.Data.PreliminaryOrders
{
    using System.Runtime.Serialization;

    using Brarovo.Front.Api.V6Preview4.Data.Assortment;

    using Brarovo.Front.Api.V6Preview4.Attributes.JetBrains;

    /// <summary>
	/// Модификатор предзаказа
	/// </summary>
	public interface IPreliminaryOrderModifierItem : ISerializable
    {
        /// <summary>
        /// Модификатор.
        /// </summary>
        [NotNull]
        IProduct Dish { get; }

        /// <summary>
        /// Количество.
        /// </summary>
        int Amount { get; }

        /// <summary>
        /// Флаг, является ли модификатор дочерним для другого модификатора.
        /// </summary>
        bool IsChildModifier { get; }
    }
}
