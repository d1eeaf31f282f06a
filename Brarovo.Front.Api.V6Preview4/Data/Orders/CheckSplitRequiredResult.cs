/*
 * Three-valued result with implicit values 0, 1 and 2 in declaration order.
 */
namespace Brarovo.Front.Api.V6Preview4.Data.Orders
{
  public enum CheckSplitRequiredResult
  {
    Disabled,
    Allowed,
    Required,
  }
}
