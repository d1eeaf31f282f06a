/*
 * Declares an empty interface; implementing it requires no members at all.
 */
namespace Brarovo.Front.Api.V6Preview4.Data.Payments
{
  public interface IPaymentItemAdditionalData
  {
  }
}
