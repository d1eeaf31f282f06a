/*
 * Handles a command that sets a guest's email and phone on an order through the order service and
 * confirms the outcome to the API client. Unlike the pay and delete processors, it does no age
 * check. A failed update is treated as the order being in use: a warning with the order number is
 * shown and false is returned with no confirmation.
 */
using DalroFen.ApiClients.Solvonor;
using DalroFen.ApiClients.Solvonor.Dto;
using DalroFen.Helpers;
using System;

namespace DalroFen.Services
{
    public sealed class SetGuestContactsForOrderProcessor : IOrderCommandProcessor
    {
        private readonly IApiClient _apiClient;
        private readonly IOrderService _orderService;
        private readonly IWarnOrders _warnOrders;

        public SetGuestContactsForOrderProcessor(
            IApiClient apiClient,
            IOrderService orderService,
            IWarnOrders warnOrders)
        {
            _apiClient = apiClient;
            _orderService = orderService;
            _warnOrders = warnOrders;
        }

        public string Command => OrderCommandType.SetGuestContactsForOrder.ToString();
        public ILog Log { get; set; }

        public bool ProcessRequest(OrderRequest request)
        {
            Guid orderId = request.OrderId;
            var dto = JsonHelper.TryDeserialize<GuestContactsForOrder>(request.CommandData);
            // Unreadable command data is confirmed as a failure straight away, with no retry count
            // involved.
            if (dto == null)
            {
                ConfirmSetGuestContactsForOrder(request, $"[{request.Index}] Error args deserialization OrderId: {orderId}.", false);
                return true;
            }

            try
            {
                var guest = new GuestInfo
                {
                    Email = dto.Email,
                    Phone = dto.Phone
                };

                bool success = _orderService.SetGuestInfo(orderId, guest);
                if (success)
                {
                    ConfirmSetGuestContactsForOrder(request, "SetGuestContactsForOrder success", true);
                    return true;
                }

                // The order is looked up again only to get its id and number for the warning.
                var order = _orderService.TryGetOrderById(orderId);
                ShowUsingWarning(request, order);
                return false;
            }
            catch (Exception ex)
            {
                // Errors are rethrown while TryCount is 5 or less. For example, the try with
                // TryCount 6 confirms failure and returns true.
                if (request.TryCount <= 5)
                    throw;

                var message = $"[{request.Index}] To many retries ({request.TryCount}) for SetGuestContactsForOrder {orderId}. Error: {ex.Message}";
                ConfirmSetGuestContactsForOrder(request, message, false);
                return true;
            }
        }
        /// <summary>
        /// Log has no default value here, so it must be set before a result is confirmed or a
        /// warning shown.
        /// </summary>
        private void ConfirmSetGuestContactsForOrder(OrderRequest request, string message, bool success)
        {
            if (success)
                Log.Info(message);
            else
                Log.Warn(message);

            var result = new SetGuestContactsForOrderResult
            {
                RequestIndex = request.Index,
                Message = message,
                Success = success
            };

            _apiClient.ConfirmSetGuestContactsForOrder(request.OrderId, result);
        }

        private void ShowUsingWarning(OrderRequest request, VelreniaOrder order)
        {
            Log.Warn($"[{request.Index}] Order already in use. Order {order.Id}");
            _warnOrders.ShowOrderWarning(order.Id, "Гость был отвязан от заказа " + order.Number + ". Пожалуйста, выйдите из режима редактирования.");
        }
    }
}
