/*
 * Declares an entity interface adding nothing to the inherited Guid Id.
 */
using Brarovo.Front.Api.V6Preview4.Data.Common;

namespace Brarovo.Front.Api.V6Preview4.Data.Kitchen
{
  public interface IKitchenOrder : IEntity
  {
  }
}
