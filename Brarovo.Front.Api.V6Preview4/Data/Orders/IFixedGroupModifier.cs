/*
 * Serializable set of fixed child modifiers tied to one product group, with integer minimum and
 * maximum amount bounds.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Brarovo.Front.Api.V6Preview4.Data.Assortment;

namespace Brarovo.Front.Api.V6Preview4.Data.Orders
{
  public interface IFixedGroupModifier : ISerializable
  {
    IProductGroup ProductGroup { get; }

    IReadOnlyList<IFixedChildModifier> Items { get; }

    int MinimumAmount { get; }

    int MaximumAmount { get; }
  }
}
