/*
 * Serializable per-cooking-place load entry: a never-null place type, a workload in minutes, and a
 * cook count.
 */
using System.Runtime.Serialization;
using Brarovo.Front.Api.V6Preview4.Attributes.JetBrains;

namespace Brarovo.Front.Api.V6Preview4.Data.Orders
{
  public interface IKitchenWorkload : ISerializable
  {
    [NotNull]
    ICookingPlaceType CookingPlaceType { get; }

    int KitchenWorkloadInMinutes { get; }

    int CookCount { get; }
  }
}
