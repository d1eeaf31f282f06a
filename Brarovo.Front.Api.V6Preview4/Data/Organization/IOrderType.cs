/*
 * Serializable order type entity tied to a service type, with an active flag and a
 * default-for-that-service-type flag.
 */
using System.Runtime.Serialization;
using Brarovo.Front.Api.V6Preview4.Data.Common;

namespace Brarovo.Front.Api.V6Preview4.Data.Organization
{
  public interface IOrderType : ISerializable, IEntity
  {
    string Name { get; }

    OrderServiceType OrderServiceType { get; }

    bool IsDefaultForServiceType { get; }

    bool IsActive { get; }
  }
}
