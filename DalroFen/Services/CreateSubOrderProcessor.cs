/*
 * Handles a CreateSubOrder command, which moves items of an existing order into a separate order
 * or, when the requested items match the whole order, treats the existing order itself as the
 * sub-order. Cheap checks come first: a one-minute expiry, JSON parsing, existence and open state
 * of the source order, and whether the sub-order's external id already exists; each failure is
 * confirmed as an Error and finishes the request. The split runs with both orders excluded from
 * synchronization and re-allowed in a finally block. It returns false, without confirming, only
 * when the source order is in use.
 */
using System;
using DalroFen.ApiClients.Solvonor;
using DalroFen.ApiClients.Solvonor.Dto;
using DalroFen.Exceptions;
using DalroFen.Helpers;
using Brarovo.Front.Api.V6Preview4.Exceptions;

namespace DalroFen.Services
{
    public sealed class CreateSubOrderProcessor : IOrderCommandProcessor
    {
        private readonly IApiClient _client;
        private readonly TimeCorrector _timeCorrector;
        private readonly IOrderService _orderService;
        private readonly IWarnOrders _warnOrders;

        public ILog Log { private get; set; } = NullLogger.Instance;

        public CreateSubOrderProcessor(IApiClient client, TimeCorrector timeCorrector, IOrderService orderService, IWarnOrders warnOrders)
        {
            _client = client;
            _timeCorrector = timeCorrector;
            _orderService = orderService;
            _warnOrders = warnOrders;
        }

        public string Command => OrderCommandType.CreateSubOrder.ToString();

        public bool ProcessRequest(OrderRequest request)
        {
            // Expiry is tested before parsing, so an expired request reports Guid.Empty as guest
            // id because the guest data has not been read yet.
            if (_timeCorrector.IsTimeoutExpired(request, TimeSpan.FromMinutes(1)))
            {
                ConfirmSubOrderCreation(request,
                    $"[{request.Index}] Create subOrder request expired OrderId: {request.OrderId}.",
                    OrderRequestStatus.Error, Guid.Empty);
                return true;
            }

            var subOrderData = JsonHelper.TryDeserialize<SubOrderCreateData>(request.CommandData);

            if (subOrderData == null)
            {
                ConfirmSubOrderCreation(request, $"[{request.Index}] Error args deserialization OrderId: {request.OrderId}.",
                    OrderRequestStatus.Error, Guid.Empty);

                return true;
            }

            // The source order is looked up by its own id, while the sub-order is looked up by
            // external id below.
            var sourceOrder = _orderService.TryGetOrderById(request.OrderId);
            if (sourceOrder == null)
            {
                ConfirmSubOrderCreation(request, $"[{request.Index}] Order with id: {request.OrderId} was not yet created.",
                    OrderRequestStatus.Error, subOrderData.GuestInfo.Id);
                return true;
            }

            // Closed or Deleted source orders cannot be split and are answered as Error.
            if (sourceOrder.Status == VelreniaOrderStatus.Closed || sourceOrder.Status == VelreniaOrderStatus.Deleted)
            {
                ConfirmSubOrderCreation(request,
                    $"[{request.Index}] Order with id: {sourceOrder.Id} is readOnly. Order status: {sourceOrder.Status}",
                    OrderRequestStatus.Error, subOrderData.GuestInfo.Id);
                return true;
            }

            var subOrder = _orderService.TryFindOrderByExternalId(subOrderData.SubOrderId);
            // A sub-order already created under this external id is confirmed as Created with both
            // orders, so a repeated request does not split twice.
            if (subOrder != null)
            {
                ConfirmSubOrderCreation(request,
                    $"[{request.Index}] Order with externalId {subOrderData.SubOrderId} already created with BraratroId {subOrder.Id}",
                    OrderRequestStatus.Created, subOrderData.GuestInfo.Id, sourceOrder, subOrder);

                return true;
            }

            VelreniaOrder updatedSource = null;
            try
            {
                // When the requested items match the source order, no new order is made: the
                // source is billed only if it is still New and billing was requested, receives the
                // guest info, and is reported as both source and new order.
                if (TransferDishHelper.IsContainSameProducts(sourceOrder.Items, subOrderData.SubOrderItems))
                {
                    _orderService.ExcludeOrderFromSynchronization(sourceOrder);
                    if (sourceOrder.Status == VelreniaOrderStatus.New && subOrderData.PrintPrecheque)
                    {
                        // If BillOrder returns null the unbilled source is kept.
                        sourceOrder = _orderService.BillOrder(sourceOrder.Id) ?? sourceOrder;
                    }

                    _orderService.SetGuestInfo(request.OrderId, subOrderData.GuestInfo);
                    ConfirmSubOrderCreation(request, $"[{request.Index}] Suborder and main order with id = {sourceOrder.Id} are the same",
                        OrderRequestStatus.Created, subOrderData.GuestInfo.Id, sourceOrder, sourceOrder);

                    return true;
                }

                // Both ids are excluded from synchronization before the bill is cancelled or the
                // split is made.
                _orderService.ExcludeOrderFromSynchronization(subOrderData.SubOrderId);
                _orderService.ExcludeOrderFromSynchronization(sourceOrder);
                // A billed order must have its bill cancelled before splitting; if that fails the
                // order is treated as in use and false is returned without a confirmation.
                if (sourceOrder.Status == VelreniaOrderStatus.Bill)
                {
                    if (!_orderService.CancelBillOrder(sourceOrder.Id))
                    {
                        PrintOrderInUseMessage(request);
                        return false;
                    }
                }

                var newSource = _orderService.CreateSubOrder(sourceOrder.Id, subOrderData);
                if (subOrderData.PrintPrecheque)
                {
                    newSource = _orderService.TryBillOrder(newSource.Id) ?? newSource;
                }

                // The source is reloaded because the split changed it; updatedSource stays null
                // until here, so errors raised earlier report no source order.
                updatedSource = _orderService.TryGetOrderById(request.OrderId); // Update source
                ConfirmSubOrderCreation(request, $"[{request.Index}] SubOrder created with id = {newSource.Id}",
                    OrderRequestStatus.Created, subOrderData.GuestInfo.Id, updatedSource, newSource);

                return true;
            }
            catch (EntityAlreadyInUseException)
            {
                PrintOrderInUseMessage(request);
                return false;
            }
            catch (ConstraintViolationException ex)
            {
                ConfirmSubOrderCreation(request, $"[{request.Index}] SubOrder create error. Order {request.OrderId}. ErrorMsg: {ex.Message}",
                    OrderRequestStatus.Error, subOrderData.GuestInfo.Id, updatedSource);
                return true;
            }
            catch (InvalidCommandException ex)
            {
                ConfirmSubOrderCreation(request, $"[{request.Index}] SubOrder create error. Order {request.OrderId}. ErrorMsg: {ex.Message}",
                    OrderRequestStatus.Error, subOrderData.GuestInfo.Id, updatedSource);
                return true;
            }
            finally
            {
                // Runs on every exit from the try, including the same-items path where the
                // sub-order id was never excluded.
                _orderService.AllowOrderSynchronization(subOrderData.SubOrderId);
                _orderService.AllowOrderSynchronization(sourceOrder);
            }
        }

        /// <summary>
        /// Logs and shows a warning on the order telling staff that the guest is trying to split it
        /// and asking them to leave order edit mode.
        /// </summary>
        private void PrintOrderInUseMessage(OrderRequest request)
        {
            Log.Warn($"[{request.Index}] Order already in use. Order {request.OrderId}");
            _warnOrders.ShowOrderWarning(request.OrderId, "Гость пытается разделить заказ. Выйдите из режима редактирования заказа.");
        }

        /// <summary>
        /// Logs at Info for Created and Warn otherwise, then sends the result under the request's
        /// OrderId; a null guest id is sent as Guid.Empty.
        /// </summary>
        private void ConfirmSubOrderCreation(OrderRequest request, string message, OrderRequestStatus status, Guid? guestId,
            VelreniaOrder sourceOrder = null, VelreniaOrder newOrder = null)
        {
            if (status == OrderRequestStatus.Created)
                Log.Info(message);
            else
                Log.Warn(message);

            _client.ConfirmSubOrderCreation(request.OrderId, new SubCreateResult
            {
                RequestIndex = request.Index,
                Message = message,
                Status = status,
                GuestId = guestId ?? Guid.Empty,
                NewOrder = newOrder,
                SourceOrder = sourceOrder
            });
        }
    }
}
