/*
 * Declares a named size entity that also carries an integer menu index.
 */
using Brarovo.Front.Api.V6Preview4.Data.Common;

namespace Brarovo.Front.Api.V6Preview4.Data.Assortment
{
  public interface IProductSize : IEntity
  {
    string Name { get; }

    int MenuIndex { get; }
  }
}
