using DalroFen.ApiClients.Solvonor.Dto;

namespace DalroFen.ApiClients.Solvonor
{
    /// <summary>
    /// Only PollAllRequests returns a Task. Every other member is synchronous. Most confirmations
    /// take the order id as a separate argument beside the result object. ConfirmOrderCreation and
    /// ConfirmOrderDelete take only the result. SendCheckinStatus takes a user id in place of an
    /// order id.
    /// </summary>
    public interface IApiClient
    {
        /// <summary>
        /// Запрашивает информацию о пользователе (фамилия, номер телефона) по его RPK
        /// </summary>
        VelreniaUserProfile GetSolvonorUserByRpk(string rpk);

        /// <summary>
        /// Запрашивает следующий batch запросов чекина
        /// </summary>
        System.Threading.Tasks.Task<BatchRequests> PollAllRequests(EventOffsets offsets);

        /// <summary>
        /// Выполняет чекин на заказ по RPK
        /// </summary>
        void CheckinByRpk(System.Guid orderId, string rpk);

        /// <summary>
        /// Выполняет чекин на заказ по Id пользователя
        /// </summary>
        void CheckinByUserId(System.Guid orderId, System.Guid solvonorUserId, FlowType flowType);

        /// <summary>
        /// Отправляет ошибку
        /// </summary>
        void SendErrorReportSafe(PosEvent errorReport);

        /// <summary>
        /// Обновляет данные по заказу
        /// </summary>
        void SendOrdersUpdate(VelreniaOrder order);

        /// <summary>
        /// Отправляет команду отмены печати пречека
        /// </summary>
        void SendPrechequeCancellation(System.Guid orderId, UpdateOrderPrechequeTime prechequeTime);

        /// <summary>
        /// Подтверждает печать пречека
        /// </summary>
        void SendPrechequeStatus(System.Guid orderId, PrechequeResult status);

        /// <summary>
        /// Подтверждает чекин
        /// </summary>
        void SendCheckinStatus(System.Guid userId, CheckinResult status);

        /// <summary>
        /// Подтверждает создание заказа
        /// </summary>
        void ConfirmOrderCreation(CreateResult result);

        /// <summary>
        /// Подтверждает создание подзаказа (разделение счета)
        /// </summary>
        void ConfirmSubOrderCreation(System.Guid orderId, SubCreateResult result);

        /// <summary>
        /// Подтверждает разделение заказа
        /// </summary>
        void ConfirmOrderDivide(System.Guid orderId, DivideResult result);

        /// <summary>
        /// Подтверждает удаление заказа
        /// </summary>
        void ConfirmOrderDelete(DeleteResult result);

        /// <summary>
        /// Подтверждает закрытие предчека (ответ на PayOrder)
        /// </summary>
        void ConfirmPayOrder(System.Guid orderId, PayOrderResult result);

        /// <summary>
        /// Подтверждает передачу контактов гостя
        /// </summary>
        void ConfirmSetGuestContactsForOrder(System.Guid orderId, SetGuestContactsForOrderResult result);

        /// <summary>
        /// Подтверждает получение заказа при выдаче электронного чека.
        /// </summary>
        void ConfirmSendElectronicCheque(System.Guid orderId, SendElectronicChequeResult result);

        /// <summary>
        /// Обновляет меню
        /// </summary>
        void SendMenuUpdate(MenuUpdate menuUpdate);

        /// <summary>
        /// Обновляет стоп-лист
        /// </summary>
        void SendStopList(StopList stopList);

        /// <summary>
        /// Отправляет информацию об удалении пользовательского предзаказа
        /// </summary>
        void SendOrderDelete(System.Guid orderId);

        /// <summary>
        /// Уведомляет об обработке пользовательского заказа
        /// </summary>
        void SendOrderClose(System.Guid orderId);

        /// <summary>
        /// Отправляет сообщение о разделении заказа
        /// </summary>
        void SendOrderDivided(OrderDividedEvent orderDividedEvent);

        /// <summary>
        /// Отправляет информацию об официантах
        /// </summary>
        void SendWaiters(WaiterInfo[] waiters);
    }
}
