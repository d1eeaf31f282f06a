using Brarovo.Front.Api.V6Preview4.Data.Common;

namespace Brarovo.Front.Api.V6Preview4.Data.Orders
{
  /// <summary>
  /// Период действия услуги в заказе
  /// </summary>
  public interface IOrderServiceItemPeriod : IEntity
  {
  }
}
