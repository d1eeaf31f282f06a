/*
 * Declares a product group with integer minimum and maximum amounts and a read-only list of child
 * modifiers.
 */
using System.Collections.Generic;

namespace Brarovo.Front.Api.V6Preview4.Data.Assortment
{
  public interface IGroupModifier
  {
    IProductGroup ProductGroup { get; }

    int MinimumAmount { get; }

    int MaximumAmount { get; }

    IReadOnlyList<IChildModifier> Items { get; }
  }
}
