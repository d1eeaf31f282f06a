/*
 * Declares an interface that adds nothing to IEntity, so implementers need only a Guid Id.
 */
using Brarovo.Front.Api.V6Preview4.Data.Common;

namespace Brarovo.Front.Api.V6Preview4.Data.Brd
{
  public interface ICity : IEntity
  {
  }
}
