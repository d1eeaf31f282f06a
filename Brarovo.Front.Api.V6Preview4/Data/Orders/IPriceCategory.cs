/*
 * Serializable price category entity with a name, a code, a deletion flag and a manual-application
 * flag; terminal groups reference one.
 */
using System.Runtime.Serialization;
using Brarovo.Front.Api.V6Preview4.Data.Common;

namespace Brarovo.Front.Api.V6Preview4.Data.Orders
{
  public interface IPriceCategory : ISerializable, IEntity
  {
    string Name { get; }

    bool Deleted { get; }

    string Code { get; }

    bool CanApplyManually { get; }
  }
}
