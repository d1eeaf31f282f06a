/*
 * Serializable guest entity with a name and an integer rank; root items and combos reference
 * guests.
 */
using System.Runtime.Serialization;
using Brarovo.Front.Api.V6Preview4.Data.Common;
using Brarovo.Front.Api.V6Preview4.Editors.Stubs;

namespace Brarovo.Front.Api.V6Preview4.Data.Orders
{
  public interface IOrderGuestItem : IOrderGuestItemStub, ISerializable, IEntity
  {
    string Name { get; }

    int Rank { get; }
  }
}
