/*
 * Service kinds valued 0 to 2: common, delivery by courier, delivery by client.
 */
namespace Brarovo.Front.Api.V6Preview4.Data.Organization
{
  public enum OrderServiceType
  {
    Common = 0,
    DeliveryByCourier = 1,
    DeliveryByClient = 2,
  }
}
