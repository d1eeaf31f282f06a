/*
 * Declares an enum without members, holding only 0 or cast integers.
 */
namespace Brarovo.Front.Api.V6Preview4.Data.Orders
{
  public enum DeliveryStatus
  {
  }
}
