/*
 * Wraps the orders repository for divided orders: the read methods pass straight through, while
 * BillWithDivide excludes the order from synchronization by its Braratro id for the duration of
 * the repository call, re-allows it in a finally block, and logs whether billing finished.
 */
using System;
using System.Linq;
using DalroFen.ApiClients.Solvonor.Dto;
using DalroFen.Repositories;

namespace DalroFen.Services
{
    public sealed class DivideOrderService : IDivideOrderService
    {
        private readonly IOrdersRepository _ordersRepository;
        private readonly SyncSemaphore _syncSemaphore;

        public ILog Log { private get; set; } = NullLogger.Instance;

        public DivideOrderService(IOrdersRepository ordersRepository, SyncSemaphore syncSemaphore)
        {
            _ordersRepository = ordersRepository;
            _syncSemaphore = syncSemaphore;
        }

        public Guid[] GetAllActiveOrders(DateTime? dateFrom = null)
        {
            return _ordersRepository.GetAllActiveOrders(dateFrom);
        }

        public DividedOrder LoadDividedOrder(Guid suborder)
        {
            return _ordersRepository.TryGetDividedOrderById(suborder);
        }

        public DividedOrder[] BillWithDivide(Guid orderId)
        {
            var dividedOrders = BillWithDivideInternal(orderId);

            // An empty result means the order was not found; otherwise billing counts as completed
            // only if no returned order is still New, so results Bill and New log "not completed".
            if (dividedOrders.Length == 0)
            {
                Log.Warn($"Precheque for order {orderId} not printed. Order not found.");
            }
            else if (dividedOrders.All(o => o.Order.Status != VelreniaOrderStatus.New))
            {
                Log.Info($"BillOrder order {orderId} completed");
            }
            else
            {
                Log.Warn($"BillOrder order {orderId} not completed.");
            }

            Log.Info("Orders: " + string.Join(",", dividedOrders.Select(o => $"{o.Order.Id}:{o.Order.Status}")));
            return dividedOrders;
        }

        public bool CheckSynchronizationAllowed(Guid orderId)
        {
            // When the order is not found, null is passed as its origin name.
            return _syncSemaphore.CheckSynchronizationAllowed(orderId, _ordersRepository.TryGetOrderById(orderId)?.OriginName);
        }

        private DividedOrder[] BillWithDivideInternal(Guid orderId)
        {
            _syncSemaphore.ExcludeOrderFromSynchronizationByBraratroId(orderId);

            try
            {
                return _ordersRepository.BillWithDivide(orderId);
            }
            finally
            {
                _syncSemaphore.AllowOrderSynchronizationByBraratroId(orderId);
            }
        }
    }
}
