/*
 * Declares an interface with no members to implement.
 */
namespace Brarovo.Front.Api.V6Preview4.Data.Screens
{
  public interface IScreen
  {
  }
}
