using System.Runtime.Serialization;

namespace Brarovo.Front.Api.V6Preview4.Data.Orders
{
  public interface IAppliedDiscountItem : ISerializable
  {
    IDiscountItem Discount { get; }
    decimal DiscountSum { get; }
  }
}
