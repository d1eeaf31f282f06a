/*
 * Exposes order operations on top of the orders repository. It reads orders and converts them to
 * VelreniaOrder, creates orders and can pay and close them at once, bills orders and cancels
 * bills, splits items of an order into a sub-order for one guest, and stores guest info as
 * external data. Synchronization exclusion calls pass straight to the shared SyncSemaphore. An
 * OrdersCache remembers which bill cancellations this service made itself.
 * MultiFrOrderItemsBinding is optional and, when set, fills ParentId only on orders read by id.
 */
using System;
using System.Linq;
using Brarovo.Front.Api.V6Preview4;
using Brarovo.Front.Api.V6Preview4.Data.Common;
using DalroFen.Contracts.Payments;
using DalroFen.Converters;
using DalroFen.Repositories;
using DalroFen.Helpers;
using DalroFen.ApiClients.Solvonor.Dto;

namespace DalroFen.Services
{
    public sealed class OrderService : IOrderService
    {
        private readonly IOrderPaymentService _paymentService;
        private readonly IOrdersRepository _ordersRepository;

        /// <summary>
        /// Property injection; while it is null, orders read by id keep whatever ParentId the
        /// conversion produced.
        /// </summary>
        public IMultiFrOrderItemsBinding MultiFrOrderItemsBinding { private get; set;}
        public ILog Log { private get; set; } = NullLogger.Instance;

        private readonly SyncSemaphore _syncSemaphore;
        private readonly OrdersCache _ordersCache = new OrdersCache();

        public OrderService(IOrdersRepository ordersRepository, IOrderPaymentService paymentService, SyncSemaphore syncSemaphore)
        {
            _ordersRepository = ordersRepository;
            _paymentService = paymentService;
            _syncSemaphore = syncSemaphore;
        }

        public VelreniaOrder TryGetOrderById(Guid orderId)
        {
            var order = _ordersRepository.TryGetOrderById(orderId).GetSolvonorOrderInfoFromBraratroOrder();
            // FillParentId returns early for a null order, so an unknown id gives null here.
            MultiFrOrderItemsBinding?.FillParentId(order);
            return order;
        }

        public VelreniaOrder TryFindOrderByExternalId(Guid externalId)
        {
            // Unlike TryGetOrderById, this lookup does not fill ParentId.
            return _ordersRepository.TryFindOrderByExternalId(externalId).GetSolvonorOrderInfoFromBraratroOrder();
        }

        public VelreniaOrder CreateOrder(OrderCreateData request)
        {
            Log.Info($"[{request.Id}] Started CreateOrder");
            var order = _ordersRepository.CreateOrder(request);
            Log.Info($"[{request.Id}] Completed CreateOrder. BraratroOrderId: {order.Id}");

            // When auto-close fails, AutoClose deletes the new order unless it is closed and
            // rethrows, so the caller gets the exception instead of an order.
            if (request.AutoClose) AutoClose(request, order.Id);

            return order;
        }

        public void ExcludeOrderFromSynchronization(Guid velreniaOrderId)
        {
            _syncSemaphore.ExcludeOrderFromSynchronizationByVelreniaId(velreniaOrderId);
        }

        public bool CheckSynchronizationAllowed(Guid braratroOrderId, string originName)
        {
            return _syncSemaphore.CheckSynchronizationAllowed(braratroOrderId, originName);
        }

        public void AllowOrderSynchronization(Guid velreniaOrderId)
        {
            _syncSemaphore.AllowOrderSynchronizationByVelreniaId(velreniaOrderId);
        }

        /// <summary>
        /// The order overloads use order.Id as a braratro id, while the Guid overloads use a
        /// velrenia id. Both land in the same exclusion set.
        /// </summary>
        public void ExcludeOrderFromSynchronization(VelreniaOrder order)
        {
            _syncSemaphore.ExcludeOrderFromSynchronizationByBraratroId(order.Id);
        }

        public void AllowOrderSynchronization(VelreniaOrder order)
        {
            _syncSemaphore.AllowOrderSynchronizationByBraratroId(order.Id);
        }

        public bool SetGuestInfo(Guid orderId, GuestInfo guestInfo)
        {
            // The guest is stored as serialized text under "GuestId". The repository's success
            // flag is returned.
            var json = guestInfo.Serialize();
            return _ordersRepository.AddOrderExternalData(orderId, "GuestId", json);
        }

        public GuestInfo TryGetGuestInfo(Brarovo.Front.Api.V6Preview4.Data.Orders.IOrder order)
        {
            try
            {
                // A stored payment request takes precedence: its Guest is returned, even when
                // null, and "GuestId" is not read.
                var paymentString = _ordersRepository.TryGetOrderExternalDataByKey(order, "SolvonorPaymentRequest");
                if (paymentString != null)
                {
                    var orderPayment = paymentString.TryDeserialize<OrderPayment>();
                    return orderPayment.Guest;
                }

                var guestString = _ordersRepository.TryGetOrderExternalDataByKey(order, "GuestId");
                return guestString?.TryDeserialize<GuestInfo>();
            }
            catch (Exception e)
            {
                Log.Error($"TryGetGuestInfo Error for order={order.Id}", e);
                return null;
            }
        }

        public VelreniaOrder TryBillOrder(Guid orderId)
        {
            Log.Info($"BillOrder order {orderId} started.");
            var billed = _ordersRepository.TryBillOrder(orderId);
            // A null result means the order was not found. It is logged as a warning and returned
            // as null.
            if (billed == null)
            {
                Log.Warn($"Precheque for order {orderId} not printed. Order not found.");
                return billed;
            }
            Log.Info($"BillOrder order {orderId} completed");
            
            return billed;
        }

        public VelreniaOrder BillOrder(Guid orderId)
        {
            Log.Info($"BillOrder order {orderId} started.");
            // Unlike TryBillOrder, no null check is made on the result.
            var billed = _ordersRepository.BillOrder(orderId);
            Log.Info($"BillOrder order {orderId} completed");
            return billed;
        }

        public bool CancelBillOrder(Guid orderId)
        {
            Log.Info($"Precheque cancellation for order {orderId} started.");
            
            //Запоминаем, что именно мы отменили ПС, чтобы потом не объявить избыточный статус orderClosedUnexpectedly
            _ordersCache.SetIsChequeCanceledByPlugin(orderId);
            
            // The mark stays set even when the repository reports the bill as not canceled. Only
            // ResetChequeCancellationCache clears it.
            var canceled = _ordersRepository.CancelBillOrder(orderId);

            Log.Info(canceled 
                ? $"Precheque for order {orderId} canceled" 
                : $"Precheque for order {orderId} not canceled. Order in use.");

            return canceled;
        }

        public void DeleteOrder(Guid orderId)
        {
            _ordersRepository.DeleteOrder(orderId);
        }

        public bool IsChequeCanceledByPlugin(Guid orderId)
        {
            return _ordersCache.IsChequeCanceledByPlugin(orderId);
        }

        public void ResetChequeCancellationCache(Guid orderId)
        {
            _ordersCache.ResetChequeCancellationCache(orderId);
        }

        public VelreniaOrder CreateSubOrder(Guid sourceOrderId, SubOrderCreateData request)
        {
            Log.Info($"Started creation of new sub order. ParentOrderId:{sourceOrderId}, SubOrderId:{request.SubOrderId}, GuestId:{request.GuestInfo?.Id}");

            // The parent order is loaded before the edit session. Its active items are matched
            // against the requested sub-order items to find which dishes can move.
            var parentBraratroOrder = _ordersRepository.TryGetOrderById(sourceOrderId);
            var subOrderId = request.SubOrderId;
            var transferDishes =
                parentBraratroOrder.GetActiveOrderItems()
                    .ComputeTransferableDishes(request.SubOrderItems);
            // The sub-order goes to the parent's first table, or to no table when the parent has
            // none.
            var table = parentBraratroOrder.Tables.FirstOrDefault();
            
            // The new order, waiter, order type, guest and dish moves all go into one edit
            // session, which SaveOrderChanges then saves.
            var editor = _ordersRepository.CreateEditSession();

            var newOrder = _ordersRepository.CreateOrder(editor, subOrderId, table);
            _ordersRepository.SetWaiter(editor, newOrder, parentBraratroOrder.Waiter);
            _ordersRepository.SetOrderType(editor, newOrder, parentBraratroOrder.OrderType);
            var guest = _ordersRepository.AddGuestToOrder(editor, request.GuestInfo, newOrder);
            
            _ordersRepository.MoveDishes(editor, parentBraratroOrder, newOrder, guest, transferDishes);
            
            // The guest count is read from the parent object loaded before the save.
            // TryUpdateSourceOrderGuests reloads the parent after the save and compares the two
            // counts.
            var beforeMoveDishesOrderGuestsCount = parentBraratroOrder.EstimatedGuestsCount;
            
            var braratroOrder = _ordersRepository.SaveOrderChanges(editor, newOrder);
            // Guest info is stored on the saved sub-order through a separate repository call,
            // outside the edit session.
            SetGuestInfo(braratroOrder.Id, request.GuestInfo);

            TryUpdateSourceOrderGuests(sourceOrderId, beforeMoveDishesOrderGuestsCount);

            Log.Info($"Completed creation of new sub order. ParentOrderId:{parentBraratroOrder.Id}, subOrderId:{subOrderId}, braratroSubOrderId:{braratroOrder.Id}");
            return braratroOrder.GetSolvonorOrderInfoFromBraratroOrder();
        }

        /// <summary>
        /// Reloads the parent and, when its guest count has not changed and is above one, deletes
        /// the guest the repository finds with the fewest items. Errors are only logged, so an
        /// already created sub-order is still returned.
        /// </summary>
        public void TryUpdateSourceOrderGuests(Guid sourceOrderId, int beforeMoveDishesOrderGuestsCount)
        {
            try
            {
                var parentBraratroOrder = _ordersRepository.TryGetOrderById(sourceOrderId);
                if (NeedUpdateOrderGuestsCount(beforeMoveDishesOrderGuestsCount, parentBraratroOrder.EstimatedGuestsCount))
                {
                    var firstGuestId = _ordersRepository.FindGuestWithMinimumItems(parentBraratroOrder);
                    _ordersRepository.DeleteGuest(parentBraratroOrder, firstGuestId);
                }
            }
            catch (Exception e)
            {
                Log.Error($"TryUpdateSourceOrderGuests exception:{sourceOrderId}", e);
            }
        }

        private void AutoClose(OrderCreateData request, Guid braratroId)
        {
            try
            {
                // Payments are updated only when payment items or discounts were given. Billing
                // and PayAndClose run in every case.
                if (request.PaymentItems != null || request.Discounts != null)
                {
                    var orderPayment = new OrderPayment
                    {
                        OrderId = request.Id,
                        ExternalId = braratroId,
                        Guest = request.GuestInfo,
                        PaymentItems = request.PaymentItems,
                        Discounts = request.Discounts
                    };
                    _paymentService.UpdatePayments(orderPayment, false);
                }

                TryBillOrder(braratroId);

                _paymentService.PayAndClose(braratroId);
            }
            catch
            {
                // On any failure the order is reloaded and deleted unless it is already Closed.
                // The original exception is then rethrown unchanged.
                var order = _ordersRepository.TryGetOrderById(braratroId);

                if (order.Status != Brarovo.Front.Api.V6Preview4.Data.Orders.OrderStatus.Closed)
                {
                    _ordersRepository.DeleteOrder(braratroId);
                }
                
                throw;
            }
        }

        private static bool NeedUpdateOrderGuestsCount(int beforeMoveDishesOrderGuestsCount, int afterMoveDishesOrderGuestsCount)
        {
            // Example: 3 guests before and 3 after gives true; 3 before and 2 after gives false; 1
            // before and 1 after gives false, because a single guest is never removed.
            return afterMoveDishesOrderGuestsCount > 1 && beforeMoveDishesOrderGuestsCount == afterMoveDishesOrderGuestsCount;
        }
    }

    /// <summary>
    /// A thread-safe set of order ids, built on ConcurrentDictionary with an unused byte value.
    /// Setting an id twice has no further effect.
    /// </summary>
    public sealed class OrdersCache
    {
        public void SetIsChequeCanceledByPlugin(Guid orderId)
        {
            _canceledChecks[orderId] = 0;
        }

        public bool IsChequeCanceledByPlugin(Guid orderId)
        {
            return _canceledChecks.ContainsKey(orderId);
        }

        public void ResetChequeCancellationCache(Guid orderId)
        {
            _canceledChecks.TryRemove(orderId, out _);
        }
        
        private readonly System.Collections.Concurrent.ConcurrentDictionary<Guid, byte> _canceledChecks = new System.Collections.Concurrent.ConcurrentDictionary<Guid, byte>();
    }
}
