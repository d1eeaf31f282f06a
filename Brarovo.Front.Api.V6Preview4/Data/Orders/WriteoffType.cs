/*
 * Flags enum in which Cafe, Waiter and User are the bits 1, 2 and 4 and can be combined.
 */
using System;

namespace Brarovo.Front.Api.V6Preview4.Data.Orders
{
  [Flags]
  public enum WriteoffType
  {
    None = 0,

    Cafe = 1 << 0,

    Waiter = 1 << 1,

    User = 1 << 2,
  }
}
