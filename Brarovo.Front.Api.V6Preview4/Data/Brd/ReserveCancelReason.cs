/*
 * Declares a memberless enum whose only named value is none; its default is 0.
 */
namespace Brarovo.Front.Api.V6Preview4.Data.Brd
{
  public enum ReserveCancelReason
  {
  }
}
