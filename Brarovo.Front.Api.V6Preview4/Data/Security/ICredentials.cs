/*
 * Declares a member-less interface that adds no contract for implementers.
 */
namespace Brarovo.Front.Api.V6Preview4.Data.Security
{
  public interface ICredentials
  {
  }
}
