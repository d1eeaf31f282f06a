/*
 * Serializable item comment whose text is marked never null, with a deletion flag.
 */
using System.Runtime.Serialization;
using Brarovo.Front.Api.V6Preview4.Attributes.JetBrains;

namespace Brarovo.Front.Api.V6Preview4.Data.Orders
{
  public interface IOrderCookingItemComment : ISerializable
  {
    [NotNull]
    string Comment { get; }

    bool Deleted { get; }
  }
}
