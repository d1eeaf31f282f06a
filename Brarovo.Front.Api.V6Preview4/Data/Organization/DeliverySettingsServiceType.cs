/*
 * Delivery modes valued 0 to 2: courier only, self-service only, or both.
 */
namespace Brarovo.Front.Api.V6Preview4.Data.Organization
{
  public enum DeliverySettingsServiceType
  {
    CourierOnly = 0,
    SelfServiceOnly = 1,
    CourierAndSelfService = 2,
  }
}
