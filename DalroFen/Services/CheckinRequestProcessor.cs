/*
 * Queues check-in requests from the service and, on each timer tick, tries to check each user in
 * to a matching order. Requests are keyed by user, so a newer request replaces a pending one for
 * the same user. Index tracks the highest request index, which the loader sends back as its poll
 * offset. A request that needs retrying goes back into the queue for the next tick.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Subjects;
using System.Threading;
using DalroFen.ApiClients.Solvonor;
using DalroFen.ApiClients.Solvonor.Dto;
using DalroFen.Helpers;
using DalroFen.Observers;

namespace DalroFen.Services
{
    public sealed class CheckinRequestProcessor : IRequestProcessor<CheckinRequest>, IDisposable
    {
        private readonly IApiClient _client;
        private readonly INotificationsService _notificationsService;
        private readonly IOrderFinder _orderFinder;
        private readonly IOrdersSynchronizer _ordersSynchronizer;
        private readonly ITimer _timer;
        public ILog Log { private get; set; } = NullLogger.Instance;
        private readonly object _lockObj = new object();
        
        /// <summary>
        /// Starts at -1, before any request has arrived.
        /// </summary>
        public long Index { get; private set; } = -1;
        
        private readonly System.Collections.Concurrent.ConcurrentDictionary<Guid, CheckinRequest> _requests =
            new System.Collections.Concurrent.ConcurrentDictionary<Guid, CheckinRequest>();

        public CheckinRequestProcessor(
            IApiClient client, INotificationsService notificationsService, IOrderFinder orderFinder,
            IOrdersSynchronizer ordersSynchronizer, Func<TimerCallback, int, int, ITimer> timerFactory)
        {   
            _client = client;
            _notificationsService = notificationsService;
            _orderFinder = orderFinder;
            _ordersSynchronizer = ordersSynchronizer;
            
            _timer = timerFactory(TryProcessItems, 5000, Settings.RequestProcessingInterval);
        }

        public void AddToProcessing(CheckinRequest request)
        {
            if (request.UserProfile == null)
            {
                Log.Warn($"[{request.Index}] UserProfile in CheckinRequest was null");
            }

            // Requests without a profile get a fresh random key and never replace each other. Two
            // pending check-ins for one user leave only the later one.
            var key = request.UserProfile?.UserId ?? Guid.NewGuid();
            _requests[key] = request;
            // Index only moves forward, so an older request that arrives late does not lower the
            // offset.
            if (request.Index > Index)
            {
                Index = request.Index;
            }
        }

        private void TryProcessItems(object o)
        {
            // If an earlier tick still holds the lock, this tick is skipped instead of processing
            // the same requests in parallel.
            if (!Monitor.TryEnter(_lockObj))
            {
                return;
            }

            try
            {
                foreach (var key in _requests.Keys)
                {
                    // The request is removed before processing, so AddToProcessing can store a new
                    // one under the same key meanwhile. If the key is already gone, the rest of
                    // this pass is abandoned.
                    if (!_requests.TryRemove(key, out var request))
                    {
                        return;
                    }

                    try
                    {
                        // A false result means retry. TryAdd does not overwrite a newer request
                        // that was added meanwhile under the same key.
                        if (!ProcessItem(request))
                        {
                            _requests.TryAdd(key, request);
                        }
                    }
                    catch (Exception e)
                    {
                        // A request that throws is kept for the next tick, and the pass continues
                        // with the remaining keys.
                        _requests.TryAdd(key, request);
                        Log.Error($"CheckinRequestProcessor error. Request {request}", e);
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error("CheckinRequestProcessor TryProcessItems error", e);
            }
            finally
            {
                Monitor.Exit(_lockObj);
            }
        }

        private void SendCheckinFailed(CheckinRequest request, FaultCode faultCode)
        {
            Log.Warn($"Request {request}. Reason {faultCode}");
            // No status goes back when the table was not found, or when there is no user profile
            // to address.
            if (faultCode != FaultCode.TableNotFound && request.UserProfile != null)
                _client.SendCheckinStatus(request.UserProfile.UserId,
                    new CheckinResult {
                        Status = RequestStatus.Failure,
                        Message = $"Idx: {request.Index} Error: {faultCode}"
                    });
        }

        private bool ProcessItem(CheckinRequest request)
        {
            var result = _orderFinder.FindOrderByRequest(request);
            if (result.WasProcessed && result.FaultReason != FaultCode.None)
            {
                SendCheckinFailed(request, result.FaultReason);
            }

            // Without an order, WasProcessed decides: true drops the request, and false keeps it
            // for the next tick.
            if (result.Order == null)
                return result.WasProcessed;

            var order = result.Order;
            try
            {
                // A request without FlowType is checked in as EarlyCheckin.
                _client.CheckinByUserId(order.Id, request.UserProfile.UserId, request.FlowType ?? FlowType.EarlyCheckin);
                Log.Info($"[{request.Index}] Checkin user {request.UserProfile.UserId} to order #{order.Number} id:{order.Id} was successful");
                _notificationsService.AddMessage($"Cовершен чекин в заказ {order.Number}", MessageLevel.Notification);
                _ordersSynchronizer.AddOrderToSyncQueue(order);

                return true;
            }
            catch (CustomHttpException e)
            {
                Log.LogCustomHttpException(e, $"[{request.Index}] Checkin error. OrderId: {order.Id}");
                // HTTP errors that call for a retry return false so the request is queued again;
                // other errors drop it.
                return !e.NeedRetry();
            }
        }

        public void Dispose()
        {
            _timer?.Dispose();
        }
    }
}
