/*
 * Handles a CreateOrder command: it reads the order data from the request's JSON, drops expired
 * requests, reuses an order already created under the same external id, and otherwise creates the
 * order either directly or after a preorder confirmation dialog. Each outcome it answers is sent
 * through ConfirmOrderCreation, which stamps the end time on the per-attempt OrderMetricsData and
 * passes the result to the API client. The public ProcessRequest writes the order data back into
 * the request when it leaves, so flags cleared during one attempt stay cleared for a later attempt
 * of the same request. Most paths confirm a result and return true; an InEdit or unknown dialog
 * outcome returns false without confirming anything.
 */
using System;
using System.Linq;
using DalroFen.ApiClients.Solvonor;
using DalroFen.ApiClients.Solvonor.Dto;
using DalroFen.Helpers;
using RendaRa.UI.Properties;
using Brarovo.Front.Api.V6Preview4.Exceptions;

namespace DalroFen.Services
{
    public sealed class CreateOrderProcessor : IOrderCommandProcessor
    {
        private readonly IApiClient _client;
        private readonly IOrderService _orderService;
        private readonly IUiService _uiService;
        private readonly INotificationsService _notificationsService;
        private readonly TimeCorrector _timeCorrector;

        /// <summary>
        /// Only this class can read Log; it starts as NullLogger.Instance and can be replaced
        /// through the setter.
        /// </summary>
        public ILog Log { private get; set; } = NullLogger.Instance;

        public CreateOrderProcessor(IApiClient client, TimeCorrector timeCorrector, IOrderService orderService,
            IUiService uiService, INotificationsService notificationsService)
        {
            _client = client;
            _timeCorrector = timeCorrector;
            _orderService = orderService;
            _uiService = uiService;
            _notificationsService = notificationsService;
        }

        public string Command => OrderCommandType.CreateOrder.ToString();

        public bool ProcessRequest(OrderRequest request)
        {
            // One metrics object per attempt is passed to every confirmation, so StartTimeUtc
            // marks the start of this attempt on server time and the dialog timings are added to
            // the same object.
            var metrics = new OrderMetricsData
            {
                StartTimeUtc = _timeCorrector.GetServerUtcTime(),
                OrderId = request.OrderId
            };
            // Parsed before the try so the finally block can write it back; a null result is
            // answered as an Error by the private overload.
            var orderCreate = JsonHelper.TryDeserialize<OrderCreateData>(request.CommandData);

            try
            {
                return ProcessRequest(request, orderCreate, metrics);
            }
            catch (Exception ex)
            {
                // Unhandled exceptions are rethrown while TryCount is below 20, leaving the retry
                // to the caller; for example, TryCount 19 rethrows, but from TryCount 20 on the
                // request is confirmed as an Error with the last exception message and counted as
                // done.
                if (request.TryCount < 20)
                    throw;

                var message = $"[{request.Index}] To many retries ({request.TryCount}) for order {request.OrderId}. Last error: {ex.Message}";
                Log.Warn(message);
                ConfirmOrderCreation(new CreateResult
                {
                    RequestIndex = request.Index,
                    VelreniaOrderId = request.OrderId,
                    Message = message,
                    Status = OrderRequestStatus.Error,
                    Metrics = metrics
                });
                return true;
            }
            finally
            {
                // Runs on every exit, including rethrows, so changes made in this attempt, such as
                // NeedConfirmation and ShowSuccessNotification being set to false, are stored in
                // CommandData and a repeated attempt neither reopens the confirmation dialog nor
                // shows the success dialog again.
                request.CommandData = JsonHelper.Serialize(orderCreate);
            }
        }

        private bool ProcessRequest(OrderRequest request, OrderCreateData orderCreate, OrderMetricsData metrics)
        {
            // Data that could not be parsed is confirmed as an Error at once and the request is
            // finished.
            if (orderCreate == null)
            {
                var error = $"[{request.Index}] Error args deserialization OrderId: {request.OrderId}.";
                Log.Warn(error);
                ConfirmOrderCreation(new CreateResult
                {
                    RequestIndex = request.Index,
                    VelreniaOrderId = request.OrderId,
                    Message = error,
                    Status = OrderRequestStatus.Error,
                    Metrics = metrics
                });
                return true;
            }

            // Expiry is checked before anything else and without a user warning; a null or zero
            // Timeout means 15 minutes.
            if (CancelOrderRequestIfExpired(request, metrics, orderCreate.Timeout, false))
                return true;

            // An order already carrying this external id is confirmed as Created instead of being
            // created again, so repeated requests do not produce duplicates.
            var order = _orderService.TryFindOrderByExternalId(request.OrderId);

            if (order != null)
            {
                Log.Info($"[{request.Index}] Order with VelreniaId {request.OrderId} already created with BraratroId {order.Id}");
                ConfirmOrderCreation(new CreateResult
                {
                    RequestIndex = request.Index,
                    VelreniaOrderId = request.OrderId,
                    Order = order,
                    Message = "Ok",
                    Status = OrderRequestStatus.Created,
                    Metrics = metrics
                });
            }
            else
            {
                if (Settings.PlayPreorderSound)
                {
                    _uiService.PlayNotificationSound();
                }

                try
                {
                    VelreniaOrder createdOrder;

                    // NeedConfirmation is cleared before the dialog opens and is persisted by the
                    // write-back, so if this attempt returns false (dialog left InEdit) or throws,
                    // the next attempt creates the order without asking again.
                    if (orderCreate.NeedConfirmation)
                    {
                        orderCreate.NeedConfirmation = false;
                        metrics.ConfirmationDialogStartTimeUtc = _timeCorrector.GetServerUtcTime();
                        var dialogResult = _uiService.ShowPreorderDialog(orderCreate);
                        metrics.ConfirmationDialogEndTimeUtc = _timeCorrector.GetServerUtcTime();
                        Log.Info($"[{request.Index}] ApprovementStatus: {dialogResult.ApprovementStatus}.");

                        // Expiry is checked again after the dialog, this time with a warning,
                        // because the user may have kept it open past the timeout; it runs before
                        // ProcessDialogResult, so an order accepted too late is not created.
                        if (CancelOrderRequestIfExpired(request, metrics, orderCreate.Timeout, true))
                            return true;

                        var dialogCreateResult = ProcessDialogResult(request.Index, orderCreate, dialogResult);
                        // A null result (InEdit or an unrecognised status) returns false with
                        // nothing confirmed.
                        if (dialogCreateResult == null)
                            return false;

                        dialogCreateResult.Metrics = metrics;
                        createdOrder = dialogCreateResult.Order;

                        // A Refused result is confirmed here with its refused products and
                        // modifiers; only a Created result continues to the shared success
                        // handling below.
                        if (dialogCreateResult.Status != OrderRequestStatus.Created)
                        {
                            ConfirmOrderCreation(dialogCreateResult);
                            return true;
                        }
                    }
                    else
                    {
                        Log.Info($"[{request.Index}] Order will be created without confirmation window OrderId: {request.OrderId}.");
                        // The order is excluded from synchronization before CreateOrder; the
                        // finally block of this try re-allows it on every exit, including the
                        // Refused and exception paths.
                        _orderService.ExcludeOrderFromSynchronization(request.OrderId);
                        createdOrder = _orderService.CreateOrder(orderCreate);
                    }

                    if (createdOrder != null)
                    {
                        // Creation is reported to the client before billing and the dialogs run,
                        // so if those later throw, a retry finds the order by external id and
                        // confirms it as Created again.
                        ConfirmOrderCreation(new CreateResult
                        {
                            Status = OrderRequestStatus.Created,
                            Order = createdOrder,
                            VelreniaOrderId = orderCreate.Id,
                            RequestIndex = request.Index,
                            Message = $"Order created with status: {createdOrder.Status}",
                            Metrics = metrics,
                        });

                        if (orderCreate.PrintPrecheque)
                        {
                            // TryBillOrder's result replaces createdOrder;
                            // ShowPreorderCreatedDialog reads the order only through
                            // null-conditional access.
                            createdOrder = _orderService.TryBillOrder(createdOrder.Id);
                        }

                        metrics.CreatedDialogStartTimeUtc = _timeCorrector.GetServerUtcTime();
                        ShowPreorderCreatedDialog(request, createdOrder, orderCreate);
                        metrics.CreatedDialogEndTimeUtc = _timeCorrector.GetServerUtcTime();
                    }
                }
                catch (ConstraintViolationException ex)
                {
                    var message = $"[{request.Index}] Order create error. Order {request.OrderId}. ErrorMsg: {ex.Message}";
                    Log.Error(message, ex);
                    ConfirmOrderCreation(new CreateResult
                    {
                        RequestIndex = request.Index,
                        VelreniaOrderId = request.OrderId,
                        Message = message,
                        Status = OrderRequestStatus.Error,
                        Metrics = metrics
                    });
                    return true;
                }
                catch (ArgumentException ex)
                {
                    var message = $"[{request.Index}] Error args OrderId: {request.OrderId}. Msg: {ex.Message}";
                    Log.Error(message, ex);
                    ConfirmOrderCreation(new CreateResult
                    {
                        RequestIndex = request.Index,
                        VelreniaOrderId = request.OrderId,
                        Message = message,
                        Status = OrderRequestStatus.Error,
                        Metrics = metrics
                    });
                    return true;
                }
                finally
                {
                    _orderService.AllowOrderSynchronization(request.OrderId);
                }
            }

            return true;
        }

        /// <summary>
        /// A text notification is added for every created order, while the dialog opens only while
        /// ShowSuccessNotification is set.
        /// </summary>
        private void ShowPreorderCreatedDialog(OrderRequest request, VelreniaOrder createdOrder, OrderCreateData orderCreate)
        {
            Log.Info($"[{request.Index}] Show OrderCreated notification BraratroId: {createdOrder?.Id} OrderId: {request.OrderId}.");
            // Missing name and phone fall back to "не указано", a missing pickup message to
            // "ближайшее время", and a null Comment to the first non-empty item comment;
            // IsTakeaway is true for any delivery address or any serving type other than DineIn.
            var message = new PreorderCreatedMessage
            {
                OrderExternalId = createdOrder?.Id,
                CreationTime = createdOrder?.OpenTime,
                OrderNumber = createdOrder?.Number,
                Name = orderCreate.GuestInfo?.Name ?? "не указано",
                Comment = orderCreate.Comment ?? orderCreate.Items?.FirstOrDefault(x => !string.IsNullOrEmpty(x.Comment))?.Comment,
                IsTakeaway = orderCreate.DeliveryAddress != null || orderCreate.ServingType != ServingType.DineIn,
                GuestsAmount = orderCreate.PersonsCount,
                IsPaid = orderCreate.IsPaid,
                PickupMessage = orderCreate.PickupTimeMessage ?? "ближайшее время",
                Phone = orderCreate.GuestInfo?.Phone ?? "не указано",
                DeliveryAddress = orderCreate.DeliveryAddress?.ToString()
            };

            var paid = message.IsPaid ? Resources.Paid : Resources.NotPaid;
            var takeAway = message.IsTakeaway == true ? Resources.Yes : Resources.No;
            var delivery = orderCreate.DeliveryAddress != null;

            var messageType = delivery ? Resources.Delivery : Resources.Preorder;
            string notification;

            // A delivery with a non-empty Description uses that text verbatim; otherwise the text
            // is composed from a header with type and paid state, a guest line, and then either
            // guest count and address for deliveries or ready time, guest count and takeaway flag.
            if (delivery && !string.IsNullOrEmpty(orderCreate.Description))
            {
                notification = orderCreate.Description;
            }
            else
            {
                var notificationStr = new System.Text.StringBuilder($"{messageType} ({paid}). ")
                    .AppendLine()
                    .AppendLine($"Гость: {message.Name}. Тел.:{message.Phone}. ")
                    .AppendLine(delivery
                        ? $"Гостей:{message.GuestsAmount}. Адрес: {orderCreate.DeliveryAddress}"
                        : $"Время готовности: {message.PickupMessage}. Гостей:{message.GuestsAmount}. С собой:{takeAway}");

                if (!string.IsNullOrEmpty(orderCreate.Comment))
                {
                    // Only the notification text cuts the comment to 300 characters (a
                    // 450-character comment shows its first 300); message.Comment keeps the full
                    // value.
                    var comment = orderCreate.Comment.Length > 300 ? orderCreate.Comment.Substring(0, 300) : orderCreate.Comment;
                    notificationStr.AppendLine($"Комментарий: {comment}");
                }

                notification = notificationStr.ToString();
            }

            _notificationsService.AddMessage(notification, MessageLevel.Notification);

            if (orderCreate.ShowSuccessNotification)
            {
                // Cleared before the dialog so that, through the write-back in the public
                // ProcessRequest, a retried request does not show the success dialog twice.
                orderCreate.ShowSuccessNotification = false;
                _uiService.ShowPreorderCreatedDialog(message);
            }
        }

        /// <summary>
        /// Maps the dialog outcome to a result without metrics, which the caller adds: Accepted
        /// excludes the order from synchronization and creates it, Refused reports the refused
        /// products and modifiers without creating anything, and InEdit or any other status yields
        /// null.
        /// </summary>
        private CreateResult ProcessDialogResult(long requestIndex, OrderCreateData request, PreorderDialogResult dialogResult)
        {
            switch (dialogResult.ApprovementStatus)
            {
                case PreorderApprovementStatus.InEdit:
                    return null;
                case PreorderApprovementStatus.Accepted:
                    _orderService.ExcludeOrderFromSynchronization(request.Id);
                    var order = _orderService.CreateOrder(request);
                    return new CreateResult
                    {
                        RequestIndex = requestIndex,
                        Status = OrderRequestStatus.Created,
                        Message = "Ok",
                        VelreniaOrderId = request.Id,
                        Order = order
                    };
                case PreorderApprovementStatus.Refused:
                    return new CreateResult
                    {
                        RequestIndex = requestIndex,
                        Status = OrderRequestStatus.Refused,
                        Message = "Refused",
                        VelreniaOrderId = request.Id,
                        RefusedProducts = dialogResult.RefusedProducts,
                        RefusedModifiers = dialogResult.RefusedModifiers
                    };
                default:
                    return null;
            }
        }

        private void ConfirmOrderCreation(CreateResult result)
        {
            // Metrics are optional on a result; when present, EndTimeUtc is stamped on server time
            // just before the result is sent, so it spans the whole attempt.
            if (result.Metrics != null)
            {
                result.Metrics.EndTimeUtc = _timeCorrector.GetServerUtcTime();
            }
            _client.ConfirmOrderCreation(result);
        }

        /// <summary>
        /// Returns true after confirming an Error when the request has outlived its timeout;
        /// showWarning also adds a warning notification.
        /// </summary>
        private bool CancelOrderRequestIfExpired(OrderRequest request, OrderMetricsData metrics, TimeSpan? timeout, bool showWarning)
        {
            if (timeout == null || timeout == TimeSpan.Zero)
                timeout = TimeSpan.FromMinutes(15);

            if (!_timeCorrector.IsTimeoutExpired(request, timeout.Value))
                return false;

            var message = $"[{request.Index}] CreateOrder request {request.OrderId} outdated";
            Log.Warn(message);
            ConfirmOrderCreation(new CreateResult
            {
                RequestIndex = request.Index,
                VelreniaOrderId = request.OrderId,
                Message = message,
                Status = OrderRequestStatus.Error,
                Metrics = metrics
            });

            if (showWarning)
            {
                // The minutes are truncated to an integer, so a 90-second timeout is shown as 1
                // and the 15-minute default as 15.
                var msg = string.Format(Resources.PreorderTimeoutMessage, (int) timeout.Value.TotalMinutes);
                _notificationsService.AddMessage(msg, MessageLevel.Warning);
            }

            return true;
        }
    }
}
