/*
 * Serializable priced part of a compound item: a never-null product with price, cost, result sum,
 * an optional tax percent and never-null modifiers. TaxPercent is nullable, so a component may
 * carry no percentage.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Brarovo.Front.Api.V6Preview4.Attributes.JetBrains;
using Brarovo.Front.Api.V6Preview4.Data.Assortment;
using Brarovo.Front.Api.V6Preview4.Data.Common;
using Brarovo.Front.Api.V6Preview4.Editors.Stubs;

namespace Brarovo.Front.Api.V6Preview4.Data.Orders
{
  public interface IOrderCompoundItemComponent : IOrderCompoundItemComponentStub, IEntity, ISerializable
  {
    [NotNull]
    IProduct Product { get; }

    decimal Price { get; }

    bool PricePredefined { get; }

    decimal Cost { get; }

    decimal ResultSum { get; }

    /// <summary>
    /// Процент налога на данной компонент комбо-продукта.
    /// </summary>
    decimal? TaxPercent { get; }

    [NotNull]
    IReadOnlyList<IOrderModifierItem> Modifiers { get; }
  }
}
