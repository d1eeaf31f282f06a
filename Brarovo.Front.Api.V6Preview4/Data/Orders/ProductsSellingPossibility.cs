namespace Brarovo.Front.Api.V6Preview4.Data.Orders
{
  /// <summary>
  /// No explicit values, so Allowed is 0 and the default, and Restricted is 2.
  /// </summary>
  public enum ProductsSellingPossibility
  {
    /// <summary>Продажа разрешена</summary>
    Allowed,
    /// <summary>Продажа разрешена, но только с подтверждением ответственного сотрудника</summary>
    AllowedForced,
    /// <summary>Продажа запрещена</summary>
    Restricted
  }
}
