/*
 * Holds two settable read-only lists, products and product groups; both stay null until assigned.
 */
using System.Collections.Generic;
using Brarovo.Front.Api.V6Preview4.Data.Assortment;

namespace Brarovo.Front.Api.V6Preview4.Data.DataTransferObjects
{
  public class HierarchicalMenu
  {
    public IReadOnlyList<IProduct> Products { get; set; }

    public IReadOnlyList<IProductGroup> ProductGroups { get; set; }
  }
}
