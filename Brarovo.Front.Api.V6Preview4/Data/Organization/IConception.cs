/*
 * Serializable entity with a name and a code; a point of sale may reference one.
 */
using System.Runtime.Serialization;
using Brarovo.Front.Api.V6Preview4.Data.Common;

namespace Brarovo.Front.Api.V6Preview4.Data.Organization
{
  public interface IConception : ISerializable, IEntity
  {
    string Name { get; }

    string Code { get; }
  }
}
