/*
 * Queues pre-cheque requests by order id and retries them on a timer until each reaches a final
 * outcome. Each tick removes a request and tries to bill its order through the order service. The
 * outcome is reported through the API client, and the request is re-queued when the order is still
 * open on the front or an error occurs. Requests older than five minutes are answered with a
 * failure instead of being billed.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using DalroFen.ApiClients.Solvonor;
using DalroFen.ApiClients.Solvonor.Dto;

namespace DalroFen.Services
{
    public sealed class PrechequeRequestProcessor : IRequestProcessor<PreChequeRequest>
    {
        /// <summary>
        /// Highest request index accepted so far; -1 until the first request arrives.
        /// </summary>
        public long Index { get; private set; } = -1;
        public ILog Log { private get; set; } = NullLogger.Instance;

        private readonly IApiClient _client;
        private readonly TimeCorrector _timeCorrector;
        private readonly IOrderService _orderService;
        private readonly IWarnOrders _warnOrders;
        private readonly ITimer _timer;

        /// <summary>
        /// Keyed by order id, so a newer request for the same order replaces one still waiting.
        /// </summary>
        private readonly ConcurrentDictionary<Guid, PreChequeRequest> _requests = new ConcurrentDictionary<Guid, PreChequeRequest>();
        private readonly object _lockObj = new object();

        public PrechequeRequestProcessor(IApiClient client, TimeCorrector timeCorrector, IOrderService orderService, IWarnOrders warnOrders, Func<TimerCallback, int, int, ITimer> timerFactory)
        {
            _client = client;
            _timeCorrector = timeCorrector;
            _orderService = orderService;
            _warnOrders = warnOrders;
            // The first tick runs after 5 seconds, then every RequestProcessingInterval
            // milliseconds.
            _timer = timerFactory(TryProcessItems, 5000, Settings.RequestProcessingInterval);
        }

        public void AddToProcessing(PreChequeRequest request)
        {
            _requests[request.OrderId] = request;
            if (request.Index > Index)
                Index = request.Index;
        }

        private void TryProcessItems(object o)
        {
            // Skips the tick when the previous one is still running, so the same order is never
            // processed twice at once.
            if (!Monitor.TryEnter(_lockObj)) return;
            try
            {
                foreach (var orderId in _requests.Keys)
                {
                    if (!_requests.TryRemove(orderId, out var request)) return;
                    try
                    {
                        if (!ProcessItem(request))
                        {
                            // A false result means the order could not be billed yet, so the
                            // request is put back for the next tick.
                            _requests.TryAdd(orderId, request);
                        }
                        else
                        {
                            // Once finished, any warning shown for this order is cleared.
                            _warnOrders.Reset(request.OrderId);
                        }
                    }
                    catch (Exception exception)
                    {
                        // On an exception the request is also re-queued, so it is retried on later
                        // ticks until it expires.
                        _requests.TryAdd(orderId, request);
                        Log.Error($"PrechequeRequest processing error. Request: {request}", exception);
                    }
                }
            }
            catch (Exception exception)
            {
                Log.Error("PrechequeRequest processing error", exception);
            }
            finally
            {
                Monitor.Exit(_lockObj);
            }
        }

        private bool ProcessItem(PreChequeRequest request)
        {
            // An outdated request is reported as failed and counts as finished, so it is not
            // retried.
            if (_timeCorrector.IsTimeoutExpired(request, TimeSpan.FromMinutes(5)))
            {
                _client.SendPrechequeStatus(request.OrderId, new PrechequeResult
                {
                    Message = $"[{request.Index}] Precheque for order {request.OrderId} outdated",
                    RequestIndex = request.Index,
                    Status = RequestStatus.Failure
                });
                return true;
            }
            return BillCheque(request.Index, request.OrderId);
        }

        private bool BillCheque(long requestIndex, Guid orderId)
        {
            // A null order is reported as a failure and ends the request.
            var order = _orderService.TryBillOrder(orderId);
            if (order == null)
            {
                SendRequestStatus(requestIndex, orderId, null);
                return true;
            }

            switch (order.Status)
            {
                // A New order is still open on the front, so the cashier is asked to close the
                // order screen, and false keeps the request queued.
                case VelreniaOrderStatus.New:
                    Log.Warn($"[{requestIndex}] Order already in use. Order {orderId}");
                    _warnOrders.ShowOrderWarning(orderId, "Гость пытается выбить пречек. Закройте экран заказа " + order.Number);
                    return false;
                case VelreniaOrderStatus.Bill:
                    SendRequestStatus(requestIndex, orderId, order);
                    return true;
                // Closed and Deleted orders are final; the failure report includes the order.
                case VelreniaOrderStatus.Closed:
                case VelreniaOrderStatus.Deleted:
                    _client.SendPrechequeStatus(orderId, new PrechequeResult
                    {
                        Message = $"[{requestIndex}] Order with id {orderId} is in status {order.Status}.",
                        RequestIndex = requestIndex,
                        Status = RequestStatus.Failure,
                        Order = order
                    });
                    return true;
                default:
                    // Any other status throws, which TryProcessItems catches and re-queues.
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Success is reported exactly when an order is present; otherwise the not-found message is
        /// sent.
        /// </summary>
        private void SendRequestStatus(long requestIndex, Guid orderId,  VelreniaOrder order)
        {
            var msg = order != null ?
                $"[{requestIndex}] Order with id {orderId} is in status {order.Status}." :
                $"[{requestIndex}] Precheque for order {orderId} not printed. Order not found.";
            _client.SendPrechequeStatus(orderId, new PrechequeResult
            {
                Message = msg,
                RequestIndex = requestIndex,
                Status = order != null ? RequestStatus.Success : RequestStatus.Failure,
                Order = order
            });
        }

        /// <summary>
        /// Stopping the timer ends further ticks; requests still queued are left as they are.
        /// </summary>
        public void Dispose()
        {
            _timer?.Dispose();
        }
    }
}
