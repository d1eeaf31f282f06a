/*
 * Declares an interface with no members, so implementing it demands nothing.
 */
namespace Brarovo.Front.Api.V6Preview4.Data.Assortment
{
  public interface IQuickMenuPage
  {
  }
}
