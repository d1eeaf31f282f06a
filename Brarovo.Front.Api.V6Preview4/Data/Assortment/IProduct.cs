/*
 * Declares a read-only product entity with names, description, active flag, menu index, number and
 * decimal price, plus scale, template and category references.
 */
using Brarovo.Front.Api.V6Preview4.Data.Common;

namespace Brarovo.Front.Api.V6Preview4.Data.Assortment
{
  public interface IProduct : IEntity
  {
    string Name { get; }

    string Description { get; }

    string FullName { get; }

    bool IsActive { get; }

    int MenuIndex { get; }

    string Number { get; }

    decimal Price { get; }

    IProductScale Scale { get; }

    ICompoundItemTemplate Template { get; }

    IProductCategory Category { get; }
  }
}
