/*
 * Three-level setting from NotAllowed at 0 to All at 2, exposed by the restaurant.
 */
namespace Brarovo.Front.Api.V6Preview4.Data.Organization
{
  public enum CanDeleteOrdersOutOfCafeSession
  {
    NotAllowed = 0,
    OnlyWithoutWriteoff = 1,
    All = 2
  }
}
