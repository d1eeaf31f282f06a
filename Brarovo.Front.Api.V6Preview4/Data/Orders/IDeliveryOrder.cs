using System;
using System.Runtime.Serialization;
using Brarovo.Front.Api.V6Preview4.Attributes.JetBrains;
using Brarovo.Front.Api.V6Preview4.Data.Brd;
using Brarovo.Front.Api.V6Preview4.Data.Security;
using Brarovo.Front.Api.V6Preview4.Editors.Stubs;

namespace Brarovo.Front.Api.V6Preview4.Data.Orders
{
  /// <summary>
  /// Extends IOrder, so CloseTime here has the same name and type as IOrder.CloseTime and hides it.
  /// An IDeliveryOrder reference reads this one, and one implicit property can implement both.
  /// Client is never null, while Courier, DeliveryOperator, CancelCause, CancelComment and
  /// MarketingSource may be null. DeliveryId, CreateTime and ExpectedDeliverTime always have
  /// values. SourceId, Duration, IndexInCourierRoute and every other timestamp are nullable.
  /// Latitude and Longitude are separate nullables, so one can be set without the other; check both
  /// before use.
  /// </summary>
  public interface IDeliveryOrder : IOrder, IDeliveryOrderStub, ISerializable
  {
    /// <summary>
    /// Id braratro.biz доставки, из которой была создана данная доставка.
    /// </summary>
    Guid? SourceId { get; }

    /// <summary>
    /// Id доставки в braratro.front.
    /// </summary>
    Guid DeliveryId { get; }

    /// <summary>
    /// Клиент, которому оформлен заказ на доставку.
    /// </summary>
    [NotNull]
    IClient Client { get; }

    /// <summary>
    /// Курьер, доставляющий заказ.
    /// </summary>
    [CanBeNull]
    IUser Courier { get; }

    /// <summary>
    /// Оператор, оформивший заказ.
    /// </summary>
    [CanBeNull]
    IUser DeliveryOperator { get; }

    /// <summary>
    /// Был ли курьер для данной доставки назначен вручную.
    /// </summary>
    bool IsCourierSelectedManually { get; }

    /// <summary>
    /// Статус доставки.
    /// </summary>
    DeliveryStatus DeliveryStatus { get; }

    /// <summary>
    /// Причина отмены доставки, если заказ был отменен.
    /// </summary>
    [CanBeNull]
    IDeliveryCancelCause CancelCause { get; }

    /// <summary>
    /// Комментарий, указанный при отмене заказа.
    /// </summary>
    [CanBeNull]
    string CancelComment { get; }

    /// <summary>
    /// Время, когда был отменен заказ. 
    /// </summary>
    DateTime? CancelTime { get; }

    /// <summary>
    /// Телефон клиента, указанный при оформлении заказа.
    /// </summary>
    string Phone { get; }

    /// <summary>
    /// Email клиента, указанный при оформлении заказа.
    /// </summary>
    string Email { get; }

    /// <summary>
    /// Произвольный комментарий, оставленный при заказе.
    /// </summary>
    string Comment { get; }

    /// <summary>
    /// Адрес доставки.
    /// </summary>
    IAddress Address { get; }

    /// <summary>
    /// Время создания.
    /// </summary>
    DateTime CreateTime { get; }

    /// <summary>
    /// Ожидаемое время доставки.
    /// </summary>
    DateTime ExpectedDeliverTime { get; }

    /// <summary>
    /// Время подтверждения.
    /// </summary>
    DateTime? ConfirmTime { get; }

    /// <summary>
    /// Время готовности.
    /// </summary>
    DateTime? CookingFinishTime { get; }

    /// <summary>
    /// Время печати чека.
    /// </summary>
    DateTime? PrintTime { get; }

    /// <summary>
    /// Время отправки курьеру.
    /// </summary>
    DateTime? SendTime { get; }

    /// <summary>
    /// Время фактической доставки.
    /// </summary>
    DateTime? ActualDeliverTime { get; }

    /// <summary>
    /// Время закрытия.
    /// </summary>
    DateTime? CloseTime { get; }

    /// <summary>
    /// Предполагаемое время выполнения заказа.
    /// </summary>
    DateTime? PredictedCookingCompleteTime { get; }

    /// <summary>
    /// Предполагаемое время доставки.
    /// </summary>
    DateTime? PredictedDeliveryTime { get; }

    /// <summary>
    /// Kept apart from PrintTime. A non-null PrintTime alone does not tell whether the printed bill
    /// is still actual.
    /// </summary>
    bool IsPrintedBillActual { get; }

    /// <summary>
    /// Длительность доставки. 
    /// </summary>
    TimeSpan? Duration { get; }

    /// <summary>
    /// Указывает, есть ли у заказа проблемы.
    /// </summary>
    bool HasProblem { get; }

    /// <summary>
    /// Комментарий к проблеме заказа.
    /// </summary>
    string ProblemComment { get; }

    /// <summary>
    /// Предполагается ли, что сумма заказа будет разделена между гостями для оплаты.
    /// </summary>
    bool SplitBetweenPersons { get; }

    /// <summary>
    /// Маркетинговый источник.
    /// </summary>
    [CanBeNull]
    IMarketingSource MarketingSource { get; }

    /// <summary>
    /// Широта доставки.
    /// </summary>
    double? Latitude { get; }

    /// <summary>
    /// Долгота доставки.
    /// </summary>
    double? Longitude { get; }

    /// <summary>
    /// Порядок доставки на маршруте курьера.
    /// Используется, если назначение курьера для доставок выполняется внешней логикой.
    /// null, если заказ формируется в терминале.
    /// </summary>
    int? IndexInCourierRoute { get; }

    /// <summary>
    /// Клиент, использующий данную доставку, был привязан к аккаунту braratroCard/braratroNet.
    /// </summary>
    bool IsCustomerAuthorizedInBraratroNet { get; }

    /// <summary>
    /// Клиент, использующий данную доставку, был привязан к аккаунту braratroCard/braratroBiz.
    /// </summary>
    bool IsCustomerAuthorizedInBraratroBiz { get; }

    /// <summary>
    /// Последняя проверка доставки в удаленном справочнике открытых/закрытых адресов по хэшу запроса.
    /// </summary>
    string LastVerifiedDeliveryRestrictionsHash { get; }
  }
}
