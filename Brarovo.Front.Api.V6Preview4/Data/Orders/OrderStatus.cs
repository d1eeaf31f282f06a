/*
 * Order status codes 0 to 3: New, Bill, Closed, Deleted.
 */
namespace Brarovo.Front.Api.V6Preview4.Data.Orders
{
  public enum OrderStatus
  {
    New = 0,
    Bill = 1,
    Closed = 2,
    Deleted = 3,
  }
}
