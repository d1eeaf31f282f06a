/*
 * Decides which open order a check-in request refers to. The flow type selects an age limit and a
 * lookup: table number for early check-in or a missing flow, and terminal match for NFC fast food.
 * Any other flow is rejected as not supported. A result marked WasProcessed carries a final
 * outcome; otherwise it carries the order found, or no order while none exists yet.
 */
using System;
using System.Linq;
using Brarovo.Front.Api.V6Preview4.Data.Orders;
using DalroFen.ApiClients.Solvonor.Dto;
using DalroFen.Exceptions;
using DalroFen.Observers;
using DalroFen.Repositories;

namespace DalroFen.Services
{
    public sealed class OrderFinder : IOrderFinder
    {
        /// <summary>
        /// Starts as the no-op logger; a caller can replace it through the setter.
        /// </summary>
        public ILog Log { private get; set; } = NullLogger.Instance;

        private readonly TimeCorrector _timeCorrector;
        private readonly ICurrentOrderObserver _currentOrderObserver;
        private readonly IFrontIntegration _frontIntegration;
        private readonly IOrdersRepository _ordersRepository;

        public OrderFinder(TimeCorrector timeCorrector, ICurrentOrderObserver currentOrderObserver,
            IFrontIntegration frontIntegration, IOrdersRepository ordersRepository)
        {
            _timeCorrector = timeCorrector;
            _currentOrderObserver = currentOrderObserver;
            _frontIntegration = frontIntegration;
            _ordersRepository = ordersRepository;
        }

        public FindResult FindOrderByRequest(CheckinRequest request)
        {
            // A missing flow type is treated like early check-in, which allows requests up to 10
            // minutes old.
            if (request.FlowType == null || request.FlowType == FlowType.EarlyCheckin)
            {
                return _timeCorrector.IsTimeoutExpired(request, TimeSpan.FromMinutes(10))
                    ? new FindResult { WasProcessed = true, FaultReason = FaultCode.Outdated }
                    : FindByTableNumber(request);
            }

            if (request.FlowType == FlowType.NfcTagsFastFood)
            {
                // NFC fast-food requests get a much shorter 30-second window.
                if (_timeCorrector.IsTimeoutExpired(request, TimeSpan.FromSeconds(30)))
                    return new FindResult { WasProcessed = true, FaultReason = FaultCode.Outdated };

                return FindByTerminalId(request);
            }

            return new FindResult { WasProcessed = true, FaultReason = FaultCode.NotSupported };
        }

        private FindResult FindByTerminalId(CheckinRequest request)
        {
            // A request must target either this terminal group or this terminal; otherwise it is
            // finished without a fault code.
            if (request.TargetId != _frontIntegration.TerminalsGroupId && request.TargetId != _frontIntegration.TerminalId)
            {
                Log.Warn($"[{request.Index}] Checkin for NfcTag ignored because request TargetId != TerminalId, TerminalsGroupId");
                return new FindResult { WasProcessed = true };
            }
            var order = _currentOrderObserver.CurrentOrder;
            if (order == null)
            {
                Log.Warn($"[{request.Index}] Current order is null waiting for order creation...");
                // No current order yet, so the result is left unprocessed with no order.
                return new FindResult { WasProcessed = false };
            }

            return new FindResult { Order = order, WasProcessed = false };
        }

        private FindResult FindByTableNumber(CheckinRequest request)
        {
            if (string.IsNullOrEmpty(request.TargetId))
                return new FindResult { WasProcessed = true, FaultReason = FaultCode.EmptyTargetId };
            // A target that is not an integer, such as "A5", is reported as table not found.
            if (!int.TryParse(request.TargetId, out var targetTableNumber))
                return new FindResult { WasProcessed = true, FaultReason = FaultCode.TableNotFound };

            try
            {
                var order = FindByTableNumber(targetTableNumber);
                if (order == null)
                    Log.Warn($"[{request.Index}] Checkin for table {request.TargetId} waiting for order creation...");
                return new FindResult { Order = order, WasProcessed = false };
            }
            catch (TableNotFoundException)
            {
                return new FindResult { WasProcessed = true, FaultReason = FaultCode.TableNotFound };
            }
        }

        private IOrder FindByTableNumber(int tableNumber)
        {
            var orders = _ordersRepository.GetOrdersByTableNumber(tableNumber);
            if (orders == null || orders.Count == 0)
                return null;
            // Keeps only New or Bill orders whose waiter has an open session, newest first. For
            // example, with a Solvonor-origin order opened at 12:10 and another opened at 12:00,
            // the 12:00 order is returned.
            var all = orders.Where(o => (o.Status == OrderStatus.New || o.Status == OrderStatus.Bill)
                                        && (o.Waiter?.IsSessionOpen ?? false)).OrderByDescending(o => o.OpenTime).ToList();
            var byOriginName = all.Where(o => o.OriginName != "Solvonor").OrderByDescending(o => o.OpenTime).FirstOrDefault();
            // Falls back to the newest order overall only when every candidate has the Solvonor
            // origin.
            return byOriginName ?? all.FirstOrDefault();
        }
    }

    /// <summary>
    /// WasProcessed true means the request is settled; FaultReason then stays at its default unless
    /// a fault was set.
    /// </summary>
    public sealed class FindResult
    {
        public IOrder Order;
        public bool WasProcessed;
        public FaultCode FaultReason;
    }
}
