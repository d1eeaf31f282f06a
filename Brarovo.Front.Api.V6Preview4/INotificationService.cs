using System;
using System.Collections.Generic;
using Brarovo.Front.Api.V6Preview4.Attributes.JetBrains;
using Brarovo.Front.Api.V6Preview4.Data.Assortment;
using Brarovo.Front.Api.V6Preview4.Data.Brd;
using Brarovo.Front.Api.V6Preview4.Data.Cheques;
using Brarovo.Front.Api.V6Preview4.Data.Common;
using Brarovo.Front.Api.V6Preview4.Data.Kitchen;
using Brarovo.Front.Api.V6Preview4.Data.Orders;
using Brarovo.Front.Api.V6Preview4.Data.Organization;
using Brarovo.Front.Api.V6Preview4.Data.Organization.Sections;
using Brarovo.Front.Api.V6Preview4.Data.PreliminaryOrders;
using Brarovo.Front.Api.V6Preview4.Data.Payments;
using Brarovo.Front.Api.V6Preview4.Data.ProductStocks;
using Brarovo.Front.Api.V6Preview4.Data.Screens;
using Brarovo.Front.Api.V6Preview4.Data.Security;
using Brarovo.Front.Api.V6Preview4.OperationContexts;
using Brarovo.Front.Api.V6Preview4.RemotingHelpers;
using Brarovo.Front.Api.V6Preview4.UI;

namespace Brarovo.Front.Api.V6Preview4
{
    /// <summary>
    /// Сервис уведомлений
    /// </summary>
    public interface INotificationService
    {
        /// <summary>
        /// Подписка на открытие смены
        /// </summary>
        /// <param name="callback">Вызывается при открытии смены</param>
        /// <returns>Сохраните созданную подписку для её прерывания в будущем</returns>
        [NotNull]
        IDisposable SubscribeOnCafeSessionOpening([NotNull] RemotableAction<IReceiptPrinter, IProgressBar> callback);

        /// <summary>
        /// Подписка на закрытие смены.
        /// </summary>
        /// <remarks>
        /// Пользователю в этот момент будет недоступен для редактирования ни один заказ.
        /// Последующий код должен быть выполнен максимально быстро.
        /// </remarks>
        /// <param name="callback">Вызывается при закрытии смены</param>
        /// <returns>Сохраните созданную подписку для её прерывания в будущем</returns>
        [NotNull]
        IDisposable SubscribeOnCafeSessionClosing([NotNull] RemotableAction<IReceiptPrinter, IProgressBar> callback);

        /// <summary>
        /// Подписка на переход на экран оплаты заказа
        /// </summary>
        /// <param name="callback">Вызывается при переходе на экран оплаты заказа</param>
        /// <returns>Сохраните созданную подписку для её прерывания в будущем</returns>
        [NotNull]
        IDisposable SubscribeOnNavigatingToPaymentScreen([NotNull] RemotableAction<IOrder, IPointOfSale, IOperationService, IProgressBar> callback);

        /// <summary>
        /// Подписка на реализацию печати на фискальном XML-сервисе предпросчетного чека.
        /// </summary>
        /// <param name="callback">
        /// <para>Вызывается после печати предпросчетного чека.</para>
        /// <para>IReadOnlyCollection-орderCookingItems - список добавленных блюд с прошлой печати</para>
        /// </param>
        /// <returns>Сохраните созданную подписку для её прерывания в будущем</returns>
        [NotNull]
        IDisposable SubscribeOnBeforeServiceCheque(RemotableAction<IOrder, IReadOnlyCollection<IOrderCookingItem>, IProgressBar> callback);

        /// <summary>
        /// Подписка на реализацию печати сервисного чека.
        /// </summary>
        /// <param name="callback">Вызывается после печати сервисного чека.</param>
        /// <returns>Сохраните созданную подписку для её прерывания в будущем</returns>
        [NotNull]
        IDisposable SubscribeOnServiceChequePrinted([NotNull] RemotableAction<IOrder, IOperationService, IProgressBar> callback);

        /// <summary>
        /// Подписка на печать предварительного счета заказа.
        /// </summary>
        /// <param name="callback">Вызывается после печати предварительного счета.</param>
        /// <returns>Сохраните созданную подписку для её прерывания в будущем</returns>
        [NotNull]
        IDisposable SubscribeOnBeforeOrderBill(RemotableAction<IOrder, IProgressBar> callback);

        /// <summary>
        /// Подписка на печать счета по заказу с поиском строки комментариев из заказа
        /// </summary>
        /// <param name="callback">id заказа; возвращает чек с новыми комментариями</param>
        /// <remarks>Подписчик не может выполнять никаких публичных методов API кроме <see cref="IOperationService.SearchOrder(int,bool)"/></remarks>
        /// <returns>Сохраните созданную подписку для её прерывания в будущем</returns>
        [NotNull]
        IDisposable SubscribeOnBillChequePrinting([NotNull] RemotableFunc<Guid, BillCheque> callback);

        /// <summary>
        /// Подписка на печать счета на оплату с дополнительной информацией о наличности
        /// </summary>
        /// <param name="callback">id заказа; возвращает чек с дополнительной информацией о наличности</param>
        /// <remarks>Подписчик не может выполнять никаких публичных методов API кроме <see cref="IOperationService.SearchOrder(int,bool)"/></remarks>
        /// <returns>Сохраните созданную подписку для её прерывания в будущем</returns>
        [NotNull]
        IDisposable SubscribeOnCashChequePrinting([NotNull] RemotableFunc<Guid, CashCheque> callback);

        /// <summary>
        /// Подписка на сторнирование заказа
        /// </summary>
        /// <param name="callback">Вызывается при сторнировании заказа</param>
        /// <returns>Сохраните созданную подписку для её прерывания в будущем</returns>
        [NotNull]
        IDisposable SubscribeOnOrderStorning([NotNull] RemotableAction<IOrder> callback);

        /// <summary>
        /// Подписка на изменения в причинах отмены доставки
        /// </summary>
        [NotNull]
        IObservable<EntityChangedEventArgs<IDeliveryCancelCause>> DeliveryCancelCauseChanged { get; }

        /// <summary>
        /// Подписка на изменения в группах продуктов
        /// </summary>
        [NotNull]
        IObservable<EntityChangedEventArgs<IProductGroup>> ProductGroupChanged { get; }

        /// <summary>
        /// Подписка на изменения в категориях продуктов
        /// </summary>
        [NotNull]
        IObservable<EntityChangedEventArgs<IProductCategory>> ProductCategoryChanged { get; }

        /// <summary>
        /// Подписка на изменения в видах продуктов
        /// </summary>
        [NotNull]
        IObservable<EntityChangedEventArgs<IProductScale>> ProductScaleChanged { get; }

        /// <summary>
        /// Подписка на изменения в размерах продуктов
        /// </summary>
        [NotNull]
        IObservable<EntityChangedEventArgs<IProductSize>> ProductSizeChanged { get; }

        /// <summary>
        /// Подписчик на изменения в шаблонах составных блюд
        /// </summary>
        [NotNull]
        IObservable<EntityChangedEventArgs<ICompoundItemTemplate>> CompoundItemTemplateChanged { get; }

        /// <summary>
        /// Подписчик на изменения в концепциях
        /// </summary>
        [NotNull]
        IObservable<EntityChangedEventArgs<IConception>> ConceptionChanged { get; }

        /// <summary>
        /// Подписчик на изменения в столах
        /// </summary>
        [NotNull]
        IObservable<EntityChangedEventArgs<ITable>> TableChanged { get; }

        /// <summary>
        /// Подписка на изменения в причинах удаления блюд
        /// </summary>
        [NotNull]
        IObservable<EntityChangedEventArgs<IRemovalType>> RemovalTypeChanged { get; }

        /// <summary>
        /// Подписка на изменения справочника заказов бюро доставки
        /// </summary>
        [NotNull]
        IObservable<EntityChangedEventArgs<IDeliveryOrder>> DeliveryOrderChanged { get; }

        /// <summary>
        /// Подписка на изменения в ценовых категориях
        /// </summary>
        [NotNull]
        IObservable<EntityChangedEventArgs<IPriceCategory>> PriceCategoryChanged { get; }

        /// <summary>
        /// Подписка на изменения в клиентских скидках
        /// </summary>
        [NotNull]
        IObservable<EntityChangedEventArgs<IDiscountType>> DiscountTypeChanged { get; }

        /// <summary>
        /// Подписка на изменения в скидочных картах
        /// </summary>
        [NotNull]
        IObservable<EntityChangedEventArgs<IDiscountCard>> DiscountCardChanged { get; }

        /// <summary>
        /// Подписка на изменения в кухонных заказах
        /// </summary>
        [NotNull]
        IObservable<EntityChangedEventArgs<IKitchenOrder>> KitchenOrderChanged { get; }

        /// <summary>
        /// Подписка на изменения в предварительных заказах
        /// </summary>
        [NotNull]
        IObservable<EntityChangedEventArgs<IPreliminaryOrder>> PreliminaryOrderChanged { get; }

        /// <summary>
        /// Подписка на изменения в списках запасов
        /// </summary>
        [NotNull]
        IObservable<EntityChangedEventArgs<IProductStocksList>> ProductStocksListChanged { get; }

        /// <summary>
        /// Подписка на удаление блюда, добавленного в счет
        /// </summary>
        /// <remarks>Подписчик не может выполнять никаких публичных методов API</remarks>
        /// <param name="callback">Вызывается перед удалением позиции</param>
        /// <returns>Сохраните созданную подписку для её прерывания в будущем</returns>
        [NotNull]
        IDisposable SubscribeOnBeforeDeletePrintedItem(RemotableAction<IOrder, IReadOnlyCollection<IOrderRootItem>, IReadOnlyCollection<IOrderModifierItem>, IDeletionMethod, IProgressBar> callback);

        /// <summary>
        /// Подписка на событие удаления заказа
        /// </summary>
        /// <remarks>Подписчик не может выполнять никаких публичных методов API</remarks>
        /// <param name="callback">Вызывается перед удалением заказа</param>
        /// <returns>Сохраните созданную подписку для её прерывания в будущем</returns>
        [NotNull]
        IDisposable SubscribeOnBeforeDeleteOrder(RemotableAction<IOrder, IProgressBar> callback);

        /// <summary>
        /// Подписка на разделение заказа по кассам
        /// </summary>
        /// <param name="callback">Вызывается при разделении заказа по кассам</param>
        /// <returns>Сохраните созданную подписку для её прерывания в будущем</returns>
        [NotNull]
        IDisposable SubscribeOnOrderSplitByCashRegisters([NotNull] RemotableAction<Guid, Guid[]> callback);

        /// <summary>
        /// Подписка на событие изменения клиентов
        /// </summary>
        [NotNull]
        IObservable<IClient> ClientChanged { get; }

        /// <summary>
        /// Подписка на событие изменения списка улиц
        /// </summary>
        [NotNull]
        IObservable<IStreet> StreetChanged { get; }

        /// <summary>
        /// Подписка на событие изменения списка городов
        /// </summary>
        [NotNull]
        IObservable<EntityChangedEventArgs<ICity>> CityChanged { get; }

        /// <summary>
        /// Подписка на событие изменения списка районов
        /// </summary>
        [NotNull]
        IObservable<EntityChangedEventArgs<IRegion>> RegionChanged { get; }

        /// <summary>
        /// Подписка на событие изменения списка резервов
        /// </summary>
        [NotNull]
        IObservable<EntityChangedEventArgs<IReserve>> ReserveChanged { get; }

        /// <summary>
        /// Подписка на событие изменения списка источников
        /// </summary>
        [NotNull]
        IObservable<EntityChangedEventArgs<IMarketingSource>> MarketingSourceChanged { get; }

        /// <summary>
        /// Подписка на событие изменения списка методов оплаты
        /// </summary>
        [NotNull]
        IObservable<EntityChangedEventArgs<IPaymentType>> PaymentTypeChanged { get; }

        /// <summary>
        /// Подписка на обновление суммы сдачи
        /// </summary>
        /// <remarks>
        /// Данное событие возникает только в двух случаях:
        /// 1) При инициализации экрана расчетов, передает нулевую сумму
        /// 2) При нажатии кнопки обновить сдачу на экране расчетов
        /// </remarks>
        [NotNull]
        IObservable<decimal> ChangeSumChanged { get; }

        /// <summary>
        /// Подписка на открытие нового экрана
        /// </summary>
        /// <remarks>
        /// В плагинах можно использовать только для регистрации обработчиков ввода букв/цифр (<see cref="IOnScreenKeyboardService"/>)
        /// </remarks>
        [NotNull]
        IObservable<IScreen> ScreenChanged { get; }

        /// <summary>
        /// Подписка на событие отмены печати счета
        /// </summary>
        [NotNull]
        IObservable<IOrder> OrderBillCancelled { get; }

        /// <summary>
        /// Подписка на событие изменения состояния механизма остатков
        /// </summary>
        [NotNull]
        IObservable<VoidValue> ProductsRemainingAmountsChanged { get; }

        /// <summary>
        /// Подписка на обновление информации по заказу
        /// </summary>
        [NotNull]
        IObservable<EntityChangedEventArgs<IOrder>> OrderChanged { get; }

        /// <summary>
        /// Подписка на переход к экрану оплаты заказа
        /// </summary>
        [NotNull]
        IObservable<(IOrder Order, IPointOfSale PointOfSale, IOperationService OperationService, IViewManager ViewManager, INavigatingToPaymentScreenOperationContext OperationContext)> NavigatingToPaymentScreen { get; }

        /// <summary>
        /// Подписка на разделение заказа на чеки по кассам (мульти-ФР)
        /// </summary>
        [NotNull]
        IObservable<(IOrder Order, Guid[] Orders, IUser User)> OrderSplittedByCashRegisters { get; }

        /// <summary>
        /// Подписка на обновление настроек доставки
        /// </summary>
        [NotNull]
        IObservable<IDeliverySettings> DeliverySettingsChanged { get; }

        /// <summary>
        /// Подписка на обновление информации о ресторане
        /// </summary>
        [NotNull]
        IObservable<IRestaurant> RestaurantChanged { get; }

        /// <summary>
        /// Подписка на обновление данных быстрых блюд.
        /// </summary>
        [NotNull]
        IObservable<VoidValue> QuickMenuUpdated { get; }

        /// <summary>
        /// Подписка на обновление информации о блюдах
        /// </summary>
        [NotNull]
        IObservable<IProduct> ProductChanged { get; }

        /// <summary>
        /// Подписка на обновление информации о пользователях
        /// </summary>
        [NotNull]
        IObservable<EntityChangedEventArgs<IUser>> UserChanged { get; }

        /// <summary>
        /// Подписка на обновление информации о зарезервированных слотах (во время печати чека и т. п.)
        /// </summary>
        [NotNull]
        IObservable<ExternalOperationChangedEventArgs> ExternalOperationChanged { get; }
    }
}
