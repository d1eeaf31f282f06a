/*
 * Declares an empty enum, so values exist only as 0 or casts.
 */
namespace Brarovo.Front.Api.V6Preview4.Data.Device.Settings
{
  public enum DeviceNumberSettingKind
  {
  }
}
