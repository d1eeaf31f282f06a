/*
 * Course numbers run from Vip at 0 through Tenth at 10. Default is an alias of First, so both have
 * the value 1 and compare equal.
 */
using Brarovo.Front.Api.V6Preview4.Attributes.JetBrains;

namespace Brarovo.Front.Api.V6Preview4.Data.Orders
{
  [PublicAPI]
  public enum OrderItemCourse
  {
    [PublicAPI] Vip = 0,
    [PublicAPI] First = 1,
    [PublicAPI] Second = 2,
    [PublicAPI] Third = 3,
    [PublicAPI] Fourth = 4,
    [PublicAPI] Fifth = 5,
    [PublicAPI] Sixth = 6,
    [PublicAPI] Seventh = 7,
    [PublicAPI] Eighth = 8,
    [PublicAPI] Ninth = 9,
    [PublicAPI] Tenth = 10,
    [PublicAPI] Default = First
  }
}
