/*
 * Serializable point of sale entity with a name and a main flag; its conception and cash register
 * may be null. Payments reference it.
 */
using System.Runtime.Serialization;
using Brarovo.Front.Api.V6Preview4.Attributes.JetBrains;
using Brarovo.Front.Api.V6Preview4.Data.Common;
using Brarovo.Front.Api.V6Preview4.Data.Device;

namespace Brarovo.Front.Api.V6Preview4.Data.Organization
{
  public interface IPointOfSale : ISerializable, IEntity
  {
    string Name { get; }

    bool IsMain { get; }

    [CanBeNull]
    IConception Conception { get; }

    [CanBeNull]
    ICashRegister CashRegister { get; }
  }
}
