/*
 * Serializable discount entry on an order: its type and selective-application flag.
 */
using System.Runtime.Serialization;

namespace Brarovo.Front.Api.V6Preview4.Data.Orders
{
  public interface IDiscountItem : ISerializable
  {
    IDiscountType DiscountType { get; }

    bool IsSelectivelyApplied { get; }
  }
}
