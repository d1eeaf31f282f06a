/*
 * Serializable cooking item for a single never-null product, priced by price, cost, result sum and
 * an optional tax percent. It keeps the modifiers already assigned to the item apart from the
 * simple and group modifiers available to it, and all three lists are marked never null.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Brarovo.Front.Api.V6Preview4.Attributes.JetBrains;
using Brarovo.Front.Api.V6Preview4.Data.Assortment;
using Brarovo.Front.Api.V6Preview4.Editors.Stubs;

namespace Brarovo.Front.Api.V6Preview4.Data.Orders
{
  public interface IOrderProductItem : IOrderCookingItem, IOrderProductItemStub, ISerializable
  {
    [NotNull]
    IProduct Product { get; }

    decimal Price { get; }

    decimal Cost { get; }

    bool PricePredefined { get; }

    decimal ResultSum { get; }

    /// <summary>
    /// Процент налога на данной позиции.
    /// </summary>
    decimal? TaxPercent { get; }

    [NotNull]
    IReadOnlyList<IOrderModifierItem> AssignedModifiers { get; }

    [NotNull]
    IReadOnlyList<IFixedSimpleModifier> AvailableSimpleModifiers { get; }

    [NotNull]
    IReadOnlyList<IFixedGroupModifier> AvailableGroupModifiers { get; }
  }
}
