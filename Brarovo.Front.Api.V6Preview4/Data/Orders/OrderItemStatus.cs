/*
 * Item status codes 0 to 4, from Added through Served.
 */
namespace Brarovo.Front.Api.V6Preview4.Data.Orders
{
  public enum OrderItemStatus
  {
    Added = 0,
    PrintedNotCooking = 1,
    CookingStarted = 2,
    CookingCompleted = 3,
    Served = 4,
  }
}
