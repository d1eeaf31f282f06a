namespace Brarovo.Front.Api.V6Preview4.Data.Organization
{
  /// <summary>
  /// Время, когда ресторан требует выбора типа заказа
  /// </summary>
  public enum OrderTypeFillRequirements
  {
    /// <summary>
    /// Not flags: each value names a single step, and NotRequired is the default.
    /// </summary>
    NotRequired = 0,
    FillOnOrderCreate = 1,
    FillOnServicePrint = 2,
    FillOnOrderBill = 3,
  }
}
