/*
 * Declares an empty class that has only what it inherits from object.
 */
namespace Brarovo.Front.Api.V6Preview4.Data.Cheques
{
  public class CashCheque
  {
  }
}
