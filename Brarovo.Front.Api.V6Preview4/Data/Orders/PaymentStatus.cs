/*
 * Payment status codes 0 to 3: New, Processed, Storned, Cancelled.
 */
namespace Brarovo.Front.Api.V6Preview4.Data.Orders
{
  public enum PaymentStatus
  {
    New = 0,
    Processed = 1,
    Storned = 2,
    Cancelled = 3,
  }
}
