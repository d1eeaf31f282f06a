/*
 * Declares an interface with no members, so any class can implement it trivially.
 */
namespace Brarovo.Front.Api.V6Preview4.Data.Device
{
  public interface ICashRegister
  {
  }
}
