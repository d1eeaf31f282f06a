using System;
using Brarovo.Front.Api.V6Preview4.Attributes.JetBrains;
using Brarovo.Front.Api.V6Preview4.Data.DataTransferObjects;
using Brarovo.Front.Api.V6Preview4.Data.Orders;

namespace Brarovo.Front.Api.V6Preview4
{
    /// <summary>
    /// Host-side operations for delivery and server setup. SendDeliverySms limits the message to
    /// 140 characters and accepts a null delivery order. The method is not to stay reachable from
    /// plugins. GetServerUrl is marked NotNull.
    /// </summary>
    public interface IInternalOperationService
    {
        /// <summary>
        /// Отправка SMS сообщения с отчетом о параметрах расширения
        /// </summary>
        /// <param name="phone">Телефон получателя</param>
        /// <param name="message">Текст сообщения не более 140 символов</param>
        /// <param name="orderNumber">Номер заказа</param>
        /// <param name="deliveryOrder">Экземпляр объекта доставки (может быть равен null)</param>
        /// <remarks>Доступ к методу из плагинов будет закрыт</remarks>
        [PublicAPI, NotNull]
        SmsSendingResultDto SendDeliverySms([NotNull] string phone, [NotNull] string message, int orderNumber, IDeliveryOrder deliveryOrder);

        /// <summary>
        /// Возвращает Url для подключения к серверу
        /// </summary>
        [PublicAPI, NotNull]
        string GetServerUrl();

        /// <summary>
        /// Регистрация дополнительного сервера доставки
        /// </summary>
        /// <param name="deliveryTerminalId">Идентификатор</param>
        [PublicAPI]
        void RegisterDeliveryTerminal(Guid deliveryTerminalId);
    }
}
