/*
 * Declares an interface without members, so implementers owe nothing.
 */
namespace Brarovo.Front.Api.V6Preview4
{
  public interface IReceiptPrinter
  {
  }
}
