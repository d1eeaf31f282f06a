/*
 * Three never-null read-only collections of product items, modifier items and compound item
 * components. Unlike the other order interfaces here, it does not extend ISerializable.
 */
using System.Collections.Generic;
using Brarovo.Front.Api.V6Preview4.Attributes.JetBrains;

namespace Brarovo.Front.Api.V6Preview4.Data.Orders
{
  [PublicAPI]
  public interface ISelectiveDiscountItemSettings
  {
    [NotNull, PublicAPI] IReadOnlyCollection<IOrderProductItem> Products { get; }

    [NotNull, PublicAPI] IReadOnlyCollection<IOrderModifierItem> Modifiers { get; }

    [NotNull, PublicAPI] IReadOnlyCollection<IOrderCompoundItemComponent> CompoundItemComponents { get; }
  }
}
