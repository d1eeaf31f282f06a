using System;
using Brarovo.Front.Api.V6Preview4.Attributes.JetBrains;
using Brarovo.Front.Api.V6Preview4.Data.Orders;
using Brarovo.Front.Api.V6Preview4.Data.Organization;
using Brarovo.Front.Api.V6Preview4.Data.Payments;
using Brarovo.Front.Api.V6Preview4.Data.Security;
using Brarovo.Front.Api.V6Preview4.UI;

namespace Brarovo.Front.Api.V6Preview4
{
    public interface IExternalPaymentProcessor
    {
        // ReSharper disable once InconsistentNaming
        /// <summary>
        /// Идентификатор системы. Будет записан в <see cref="IPaymentItem.PaymentSubsystemKey"/>
        /// </summary>
        string PaymentSystemKey { get; }

        // ReSharper disable once InconsistentNaming
        /// <summary>
        /// Имя системы. Будет записан в <see cref="IPaymentItem.PaymentSubsystemName"/>
        /// </summary>
        string PaymentSystemName { get; }

        /// <summary>
        /// Обработка запроса данных для оплаты заказа
        /// </summary>
        /// <param name="orderId">Идентификатор заказа. Может быть пустым при обработке запроса данных для пречека</param>
        /// <param name="paymentTypeId">Идентификатор типа оплаты</param>
        /// <param name="cashier">Пользователь, проводящий оплату</param>
        /// <param name="printer">Принтер</param>
        /// <param name="viewManager">Менеджер UI</param>
        /// <param name="context">Контекст платежа</param>
        /// <param name="progressBar">Прогресс-бар</param>
        void CollectData(Guid orderId, Guid paymentTypeId, [NotNull] IUser cashier, IReceiptPrinter printer, IViewManager viewManager, IPaymentDataContext context, IProgressBar progressBar);

        /// <summary>
        /// Проводит платеж
        /// </summary>
        /// <param name="sum">Сумма платежа</param>
        /// <param name="orderId">Идентификатор заказа. Может быть пустым при <paramref name="sum"/> менее 0</param>
        /// <param name="paymentTypeId">Идентификатор типа оплаты</param>
        /// <param name="transactionId">Идентификатор транзакции</param>
        /// <param name="pointOfSale">Касса</param>
        /// <param name="cashier">Пользователь, проводящий оплату</param>
        /// <param name="printer">Принтер</param>
        /// <param name="viewManager">Менеджер UI</param>
        /// <param name="context">Контекст платежа</param>
        /// <param name="progressBar">Прогресс-бар</param>
        void Pay(decimal sum, Guid? orderId, Guid paymentTypeId, Guid transactionId, [NotNull] IPointOfSale pointOfSale, [NotNull] IUser cashier, IReceiptPrinter printer, IViewManager viewManager, IPaymentDataContext context, IProgressBar progressBar);

        /// <summary>
        /// Отменяет платеж. Используется в случае, если платеж был проведен, но очень быстро запрошен его откат (например, если во время печати чека оплаты произошла ошибка печати).
        /// </summary>
        /// <param name="sum">Сумма платежа</param>
        /// <param name="orderId">Идентификатор заказа</param>
        /// <param name="paymentTypeId">Идентификатор типа оплаты</param>
        /// <param name="transactionId">Идентификатор транзакции</param>
        /// <param name="pointOfSale">Касса</param>
        /// <param name="cashier">Пользователь, проводящий оплату</param>
        /// <param name="printer">Принтер</param>
        /// <param name="viewManager">Менеджер UI</param>
        /// <param name="context">Контекст платежа</param>
        /// <param name="progressBar">Прогресс-бар</param>
        void EmergencyCancelPayment(decimal sum, Guid? orderId, Guid paymentTypeId, Guid transactionId, [NotNull] IPointOfSale pointOfSale, [NotNull] IUser cashier, IReceiptPrinter printer, IViewManager viewManager, IPaymentDataContext context, IProgressBar progressBar);

        /// <summary>
        /// Возвратить платеж (когда заказ закрыт)
        /// </summary>
        /// <param name="sum">Сумма возврата (положительное число)</param>
        /// <param name="orderId">Идентификатор заказа. Может быть пустым при <paramref name="sum"/> менее 0</param>
        /// <param name="paymentTypeId">Идентификатор типа оплаты</param>
        /// <param name="transactionId">Идентификатор транзакции</param>
        /// <param name="pointOfSale">Касса</param>
        /// <param name="cashier">Пользователь, проводящий оплату</param>
        /// <param name="printer">Принтер</param>
        /// <param name="viewManager">Менеджер UI</param>
        /// <param name="context">Контекст платежа</param>
        /// <param name="progressBar">Прогресс-бар</param>
        void ReturnPayment(decimal sum, Guid? orderId, Guid paymentTypeId, Guid transactionId, [NotNull] IPointOfSale pointOfSale, [NotNull] IUser cashier, IReceiptPrinter printer, IViewManager viewManager, IPaymentDataContext context, IProgressBar progressBar);

        /// <summary>
        /// Вызывается после добавления платежа в заказ.
        /// </summary>
        /// <param name="order">Заказ, к которому был добавлен платеж</param>
        /// <param name="paymentItem">Добавленный платеж</param>
        /// <param name="cashier">Пользователь, проводящий оплату</param>
        /// <param name="operationService">Фасад с открытыми методами, которые могут быть вызваны в ходе работы плагина</param>
        /// <param name="printer">Принтер</param>
        /// <param name="viewManager">Менеджер UI</param>
        /// <param name="context">Контекст платежа</param>
        /// <param name="progressBar">Прогресс-бар</param>
        void OnPaymentAdded([NotNull] IOrder order, [NotNull] IPaymentItem paymentItem, [NotNull] IUser cashier, [NotNull] IOperationService operationService, IReceiptPrinter printer, IViewManager viewManager, IPaymentDataContext context, IProgressBar progressBar);

        /// <summary>
        /// Вызывается в момент добавления нового залийговного платежа когда он уже добавлен, но ещё не сохранён и вызов метода происходит в момент вызова reorder
        /// </summary>
        /// <param name="order">Заказ, к которому был добавлен платеж.</param>
        /// <param name="paymentItem">Платеж для редактирования. Платеж можно и нужно редактировать если в методе произошла ошибка.</param>
        /// <param name="cashier">Пользователь, создавший платеж</param>
        /// <param name="operationService">Фасад с открытыми методами, которые могут быть вызваны в ходе работы плагина</param>
        /// <param name="printer">Принтер</param>
        /// <param name="viewManager">Менеджер UI</param>
        /// <param name="context">Контекст платежа</param>
        /// <param name="progressBar">Прогресс-бар</param>
        bool OnPreliminaryPaymentEditing([NotNull] IOrder order, [NotNull] IPaymentItem paymentItem, [NotNull] IUser cashier, [NotNull] IOperationService operationService, IReceiptPrinter printer, IViewManager viewManager, IPaymentDataContext context, IProgressBar progressBar);

        /// <summary>
        /// Возвратить платеж (без заказа)
        /// </summary>
        /// <param name="sum">Сумма возврата (положительное число)</param>
        /// <param name="paymentTypeId">Идентификатор типа оплаты</param>
        /// <param name="pointOfSale">Касса</param>
        /// <param name="cashier">Пользователь, проводящий оплату</param>
        /// <param name="printer">Принтер</param>
        /// <param name="viewManager">Менеджер UI</param>
        /// <param name="progressBar">Прогресс-бар</param>
        void ReturnPaymentWithoutOrder(decimal sum, Guid paymentTypeId, [NotNull] IPointOfSale pointOfSale, [NotNull] IUser cashier, IReceiptPrinter printer, IViewManager viewManager, IProgressBar progressBar);
        
        /// <summary>
        /// Молчаливо провести платеж
        /// </summary>
        /// <param name="sum">Сумма платежа</param>
        /// <param name="orderId">Идентификатор заказа. Может быть пустым при <paramref name="sum"/> менее 0</param>
        /// <param name="paymentTypeId">Идентификатор типа оплаты</param>
        /// <param name="transactionId">Идентификатор транзакции</param>
        /// <param name="pointOfSale">Касса</param>
        /// <param name="cashier">Пользователь, проводящий оплату</param>
        /// <param name="printer">Принтер</param>
        /// <param name="context">Контекст платежа</param>
        void PaySilently(decimal sum, Guid? orderId, Guid paymentTypeId, Guid transactionId, [NotNull] IPointOfSale pointOfSale, [NotNull] IUser cashier, IReceiptPrinter printer, IPaymentDataContext context);

        /// <summary>
        /// Молчаливо отменяет платеж. Используется в случае, если платеж был проведен, но очень быстро запрошен его откат (например, после промежуточной печати чека оплаты произошла ошибка печати).
        /// </summary>
        /// <param name="sum">Сумма платежа</param>
        /// <param name="orderId">Идентификатор заказа</param>
        /// <param name="paymentTypeId">Идентификатор типа оплаты</param>
        /// <param name="transactionId">Идентификатор транзакции</param>
        /// <param name="pointOfSale">Касса</param>
        /// <param name="cashier">Пользователь, проводящий оплату</param>
        /// <param name="printer">Принтер</param>
        /// <param name="context">Контекст платежа</param>
        void EmergencyCancelPaymentSilently(decimal sum, Guid? orderId, Guid paymentTypeId, Guid transactionId, [NotNull] IPointOfSale pointOfSale, [NotNull] IUser cashier, IReceiptPrinter printer, IPaymentDataContext context);

        /// <summary>
        /// Проверка возможности оплаты без взаимодействия с интерфейсом (без передачи сообщений, запроса данных и т.п.
        /// </summary>
        /// <param name="sum">Сумма платежа</param>
        /// <param name="orderId">Идентификатор заказа. Может быть пустым при <paramref name="sum"/> менее 0</param>
        /// <param name="paymentTypeId">Идентификатор типа оплаты</param>
        /// <param name="context">Контекст платежа</param>
        bool CanPaySilently(decimal sum, Guid? orderId, Guid paymentTypeId, IPaymentDataContext context);
    }
}
