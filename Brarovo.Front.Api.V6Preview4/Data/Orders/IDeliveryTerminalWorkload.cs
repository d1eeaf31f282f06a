/*
 * Serializable snapshot that groups per-cooking-place kitchen load entries, per-courier delivery
 * counts and a peak-time flag.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Brarovo.Front.Api.V6Preview4.Data.Orders
{
  public interface IDeliveryTerminalWorkload : ISerializable
  {
    IReadOnlyList<IKitchenWorkload> KitchenWorkload { get; }

    IReadOnlyList<ICourierWorkload> CourierWorkload { get; }

    bool IsTimePeak { get; }
  }
}
