/*
 * Extends IEntity with a read-only integer Revision alongside the Guid Id.
 */
namespace Brarovo.Front.Api.V6Preview4.Data.Common
{
  public interface IVersionedEntity : IEntity
  {
    int Revision { get; }
  }
}
