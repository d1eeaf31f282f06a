/*
 * Serializable entity linking a card number string to a discount type.
 */
using System.Runtime.Serialization;
using Brarovo.Front.Api.V6Preview4.Data.Common;

namespace Brarovo.Front.Api.V6Preview4.Data.Orders
{
  public interface IDiscountCard : ISerializable, IEntity
  {
    IDiscountType DiscountType { get; }

    string CardNumber { get; }
  }
}
