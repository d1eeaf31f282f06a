/*
 * Handles a pay-order command: it validates the request, writes the guest's payments onto the
 * order, bills it, then reports a PayOrderResult to the API client. Checks run in this order: age
 * over three minutes, unreadable command data, unknown order, closed or deleted order. Each of
 * these failures is confirmed with its own error reason and returns true. When billing leaves the
 * order in New status or the order is in use, a warning is shown and false is returned without any
 * confirmation; other errors are rethrown until the try count passes 10.
 */
using System;
using DalroFen.ApiClients.Solvonor;
using DalroFen.ApiClients.Solvonor.Dto;
using DalroFen.Contracts.Payments;
using DalroFen.Helpers;
using Brarovo.Front.Api.V6Preview4.Exceptions;

namespace DalroFen.Services
{
    public sealed class PayOrderProcessor : IOrderCommandProcessor
    {
        private readonly IOrderPaymentService _paymentService;
        private readonly IOrderService _orderService;
        private readonly IApiClient _client;
        private readonly TimeCorrector _timeCorrector;
        private readonly IWarnOrders _warnOrders;

        public string Command => OrderCommandType.PayOrder.ToString();

        public ILog Log { private get; set; } = NullLogger.Instance;

        public PayOrderProcessor(IApiClient client, IOrderPaymentService paymentService, IOrderService orderService,
            TimeCorrector timeCorrector, IWarnOrders warnOrders)
        {
            _paymentService = paymentService;
            _orderService = orderService;
            _timeCorrector = timeCorrector;
            _warnOrders = warnOrders;
            _client = client;
        }

        public bool ProcessRequest(OrderRequest request)
        {
            var start = DateTime.Now;
            var orderId = request.OrderId;
            // Among the early checks, only an expired request is confirmed with needRetry true.
            // Its guest id is Guid.Empty because the command data has not been read yet.
            var outdated = _timeCorrector.IsTimeoutExpired(request, TimeSpan.FromMinutes(3));
            if (outdated)
            {
                ConfirmPayOrder(request, $"[{request.Index}] Pay order request expired OrderId: {orderId}.", success: false, needRetry: true, guestId: Guid.Empty, processingTime: DateTime.Now - start, reason: PayOrderErrorReason.Outdated);
                return true;
            }
            var dto = JsonHelper.TryDeserialize<OrderPayment>(request.CommandData);
            if (dto == null)
            {
                ConfirmPayOrder(request, $"[{request.Index}] Error args deserialization OrderId: {orderId}.", success: false, needRetry: false, guestId: Guid.Empty, processingTime: DateTime.Now - start, reason: PayOrderErrorReason.Deserialize);
                return true;
            }
            var order = _orderService.TryGetOrderById(orderId);
            // The guest id is read before the order lookup so that the not-found and read-only
            // results can carry it.
            var guestId = dto.Guest.Id;
            if (order == null)
            {
                ConfirmPayOrder(request, $"[{request.Index}] Order with id: {orderId} was not yet created.", success: false, needRetry: false, guestId: guestId, processingTime: DateTime.Now - start, reason: PayOrderErrorReason.OrderNotFound);
                return true;
            }

            if (order.Status == VelreniaOrderStatus.Closed || order.Status == VelreniaOrderStatus.Deleted)
            {
                ConfirmPayOrder(request, $"[{request.Index}] Order with id: {order.Id} is readOnly. Order status: {order.Status}", success: false, needRetry: false, guestId: guestId, processingTime: DateTime.Now - start, reason: PayOrderErrorReason.OrderClosedOrDeleted);
                return true;
            }
            try
            {
                // Payments are replaced with onlyInternal set before billing. An order still New
                // after TryBillOrder is handled the same way as the in-use exception.
                _paymentService.UpdatePayments(dto, onlyInternal:true);
                order = _orderService.TryBillOrder(orderId);
                if (order != null && order.Status == VelreniaOrderStatus.New)
                {
                    ShowUsingWarning(request, order);
                    return false;
                }
                ConfirmPayOrder(request, "Pay order success", success: true, needRetry: false, guestId: guestId, processingTime: DateTime.Now - start);
                return true;
            }

            catch (EntityAlreadyInUseException)
            {
                // If TryBillOrder threw, order still holds the value looked up before billing;
                // otherwise it holds that call's result.
                ShowUsingWarning(request, order);
                return false;
            }
            catch (Exception ex)
            {
                // A TryCount of 10 or less rethrows to the caller. From 11 on (for example,
                // TryCount 11), the error is confirmed as failed with needRetry true and reason
                // None.
                if (request.TryCount <= 10)
                    throw;

                var message = $"[{request.Index}] To many retries ({request.TryCount}) for pay order {orderId}. Error: {ex.Message}";
                ConfirmPayOrder(request, message, success: false, needRetry: true, guestId: guestId, processingTime: DateTime.Now - start);
                return true;
            }
        }

        private void ShowUsingWarning(OrderRequest request, VelreniaOrder order)
        {
            Log.Warn($"[{request.Index}] Order already in use. Order {order.Id}");
            _warnOrders.ShowOrderWarning(order.Id, "Гость пытается выбить пречек. Закройте экран заказа " + order.Number);
        }

        /// <summary>
        /// Each caller measures processingTime from start to just before this call. The message is
        /// logged at info on success and at warning otherwise, then sent.
        /// </summary>
        private void ConfirmPayOrder(OrderRequest request, string message, bool success, bool needRetry, Guid guestId, TimeSpan processingTime, PayOrderErrorReason reason = PayOrderErrorReason.None)
        {
            if (success)
                Log.Info(message);
            else
                Log.Warn(message);

            var result = new PayOrderResult
            {
                RequestIndex = request.Index,
                Message = message,
                Success = success,
                NeedRetry = needRetry,
                GuestId = guestId,
                ProcessingTime = processingTime,
                ErrorReason = reason,
            };

            _client.ConfirmPayOrder(request.OrderId, result);
        }
    }
}
