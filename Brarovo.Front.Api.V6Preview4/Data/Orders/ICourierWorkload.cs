/*
 * Serializable pairing of a never-null courier user with that user's delivery count; delivery
 * terminal workloads list these.
 */
using System.Runtime.Serialization;
using Brarovo.Front.Api.V6Preview4.Attributes.JetBrains;
using Brarovo.Front.Api.V6Preview4.Data.Security;

namespace Brarovo.Front.Api.V6Preview4.Data.Orders
{
  public interface ICourierWorkload : ISerializable
  {
    [NotNull]
    IUser Courier { get; }

    int DeliveriesCount { get; }
  }
}
