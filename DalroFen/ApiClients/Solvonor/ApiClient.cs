/*
 * Wraps the lower-level POS API client so that callers get synchronous calls with retries, logging
 * and session handling. Nearly every public method builds its request, passes a lambda to
 * ExecuteWithRetry, and logs completion only after that call returns without throwing.
 * ExecuteWithRetry and PollAllRequests share the session key holder: in both paths, a
 * CustomHttpException that reports an expired client session resets the stored key.
 * PollAllRequests never throws, and it feeds the server clock into the time corrector. Among the
 * senders, SendMenuUpdate alone bypasses the retry loop.
 */
namespace DalroFen.ApiClients.Solvonor
{
    using System;
    using System.Net.Sockets;
    using System.Threading.Tasks;
    using Dto;
    using Helpers;
    using Services;

    public sealed class ApiClient : IApiClient
    {
        /// <summary>
        /// The lower-level client that performs the HTTP calls; every request made by this class
        /// goes through it.
        /// </summary>
        private readonly IPosApiClient _client;

        /// <summary>
        /// Receives the server time from each poll batch that carries one.
        /// </summary>
        private readonly TimeCorrector _timeCorrector;

        /// <summary>
        /// Shared with the HTTP handlers; resetting it here affects which key later requests carry.
        /// </summary>
        private readonly ISessionKeyHolder _sessionKeyHolder;

        /// <summary>
        /// Defaults to NullLogger.Instance, so methods can log without a null check when no logger
        /// is assigned. The getter is private, so only this class reads it.
        /// </summary>
        public ILog Log { private get; set; } = NullLogger.Instance;

        public ApiClient(IPosApiClient client, TimeCorrector timeCorrector, ISessionKeyHolder sessionKeyHolder)
        {
            _client = client;
            _timeCorrector = timeCorrector;
            _sessionKeyHolder = sessionKeyHolder;
        }

        /// <summary>
        /// Returns the profile from the first attempt that succeeds. If every retry fails, the
        /// exception propagates to the caller.
        /// </summary>
        public VelreniaUserProfile GetSolvonorUserByRpk(string rpk)
        {
            return ExecuteWithRetry(() => _client.GetProfileByPaymentCode(rpk));
        }

        /// <summary>
        /// Makes a single attempt with no retry. Any exception is swallowed and turned into
        /// BatchRequests.Empty. Only network-type exceptions and CustomHttpException are logged;
        /// any other exception still yields the empty batch without a log entry.
        /// </summary>
        public async Task<BatchRequests> PollAllRequests(EventOffsets offsets)
        {
            try
            {
                var batchRequests = await _client.GetAllRequests(offsets);
                // A default ServerTime means the batch carried no clock, so the corrector is not
                // updated from this batch.
                if (batchRequests.ServerTime != default)
                {
                    _timeCorrector.SetServerTime(batchRequests.ServerTime);
                }
                return batchRequests;
            }
            catch (Exception e)
            {
                // Classification is done on the result of Unwrap, not on the exception as caught.
                var ex = e.Unwrap();
                if (ex is SocketException || ex is System.IO.IOException || ex is System.Net.WebException)
                {
                    Log.Error("Loading requests error: " + ex.Message);
                }
                if (ex is CustomHttpException customEx)
                {
                    // Dropping the key here means later requests through AuthHeadersHandler use
                    // whatever key the holder supplies next.
                    if (customEx.IsClientSessionExpired())
                    {
                        _sessionKeyHolder.ResetSessionKey();
                        Log.Error("SessionKey expired. Server error " + customEx.Message);
                    }
                    else
                    {
                        Log.Error("Loading requests error: " + customEx.Message);
                    }
                }
                return BatchRequests.Empty;
            }
        }

        /// <summary>
        /// Makes two separate network calls, each with its own retry budget. If the profile lookup
        /// throws, no check-in update is sent. The flow type is fixed to EarlyCheckin.
        /// </summary>
        public void CheckinByRpk(Guid orderId, string rpk)
        {
            var user = GetSolvonorUserByRpk(rpk);
            CheckinByUserId(orderId, user.UserId, FlowType.EarlyCheckin);
        }

        public void CheckinByUserId(Guid orderId, Guid solvonorUserId, FlowType flowType)
        {
            var request = new UpdateUserInOrder {UserId = solvonorUserId, FlowType = flowType};
            ExecuteWithRetry(() => _client.UpdateUserInOrder(orderId, request));
        }

        /// <summary>
        /// Any exception, including one rethrown after the last retry, is caught and logged, so a
        /// failed report never fails the caller.
        /// </summary>
        public void SendErrorReportSafe(PosEvent errorReport)
        {
            try
            {
                var req = new SendPosEventsRequest
                {
                    Events = new[] { errorReport }
                };
                ExecuteWithRetry(() => _client.SendEvents(req));
                // ошибка в передаче отчета не является фатальной, поэтому просто запишем ее в лог
            }
            catch (Exception e) { Log.Error("SendErrorReportSafe error", e); }
        }

        public void SendCheckinStatus(Guid userId, CheckinResult status)
        {
            ExecuteWithRetry(() => _client.ConfirmCheckinRequest(userId, status));
        }

        public void ConfirmOrderCreation(CreateResult result)
        {
            ExecuteWithRetry(() => _client.ConfirmOrderRequest(result));
            // This completion line is written only after ExecuteWithRetry returns; an exception
            // skips it. The same applies to the other Confirm and Send methods below.
            Log.Info($"[{result.VelreniaOrderId}] ConfirmOrderCreation completed");
        }

        public void ConfirmSubOrderCreation(Guid orderId, SubCreateResult result)
        {
            ExecuteWithRetry(() => _client.ConfirmSubOrderRequest(orderId, result));
            Log.Info($"[{orderId}] ConfirmSubOrderCreation completed");
        }

        public void ConfirmOrderDivide(Guid orderId, DivideResult result)
        {
            ExecuteWithRetry(() => _client.ConfirmDividingRequest(orderId, result));
            Log.Info($"[{orderId}] ConfirmOrderDivide completed");
        }
        public void ConfirmOrderDelete(DeleteResult result)
        {
            ExecuteWithRetry(() => _client.ConfirmDeletionRequest(result.OrderId, result));
            Log.Info($"[{result.OrderId}] ConfirmOrderDelete completed");
        }

        public void ConfirmPayOrder(Guid orderId, PayOrderResult result)
        {
            ExecuteWithRetry(() => _client.ConfirmPayOrderRequest(orderId, result));
            Log.Info($"[{orderId}] ConfirmPayOrder completed");
        }

        public void ConfirmSetGuestContactsForOrder(Guid orderId, SetGuestContactsForOrderResult result)
        {
            ExecuteWithRetry(() => _client.ConfirmSetGuestContactsForOrderRequest(orderId, result));
            Log.Info($"[{orderId}] ConfirmSetGuestContactsForOrder completed");
        }

        public void ConfirmSendElectronicCheque(Guid orderId, SendElectronicChequeResult result)
        {
            ExecuteWithRetry(() => _client.ConfirmSendElectronicCheque(orderId, result));
            Log.Info($"[{orderId}] ConfirmSendElectronicCheque completed");
        }

        public void SendMenuUpdate(MenuUpdate menuUpdate)
        {
            // Calls the client once with no retry and blocks on the task. A failure surfaces from
            // Wait as an AggregateException wrapping the original error.
            _client.UpdateFullMenu(menuUpdate).Wait();
            Log.Info("UpdateFullMenu completed");
        }

        public void SendOrdersUpdate(VelreniaOrder order)
        {
            ExecuteWithRetry(() => _client.UpdateOrder(order.Id, order));
            Log.Info($"[{order.Id}] Order sync completed");
        }

        public void SendPrechequeCancellation(Guid orderId, UpdateOrderPrechequeTime prechequeTime)
        {
            ExecuteWithRetry(() => _client.UpdateOrderPrechequeTime(orderId, prechequeTime));
            Log.Info($"[{orderId}] Precheque cancellation was sent");
        }

        public void SendPrechequeStatus(Guid orderId, PrechequeResult status)
        {
            // The result message is logged at warning or info level before the confirmation is
            // sent, so it appears in the log even if sending fails.
            if (status.Status == RequestStatus.Failure)
            {
                Log.Warn(status.Message);
            }
            else
            {
                Log.Info(status.Message);
            }
            ExecuteWithRetry(() => _client.ConfirmPrechequeRequest(orderId, status));
        }

        public void SendStopList(StopList stopList)
        {
            ExecuteWithRetry(() => _client.UpdateStopList(stopList));
            Log.Info("SendStopList completed");
        }

        public void SendOrderDelete(Guid orderId)
        {
            ExecuteWithRetry(() => _client.DeleteOrder(orderId));
            Log.Info($"[{orderId}] Order deleted event was sent");
        }

        public void SendOrderClose(Guid orderId)
        {
            ExecuteWithRetry(() => _client.CloseOrder(orderId));
            Log.Info($"[{orderId}] Order closed event was sent");
        }

        public void SendOrderDivided(OrderDividedEvent orderDividedEvent)
        {
            ExecuteWithRetry(() => _client.DivideOrder(orderDividedEvent));
            Log.Info($"[{orderDividedEvent.ParentOrderId}] Order divided event was sent");
        }

        /// <summary>
        /// Adapts a void action to the generic loop by returning a dummy true, so both overloads
        /// share one retry policy.
        /// </summary>
        private void ExecuteWithRetry(Action action, int maxRetryCount = 3)
        {
            ExecuteWithRetry(() =>
            {
                action();
                return true;
            }, maxRetryCount);
        }

        /// <summary>
        /// Runs func up to maxRetryCount times. Only retryable CustomHttpExceptions and
        /// SocketExceptions are retried, each after a one-second pause; everything else is thrown
        /// at once. With the default of 3: attempt 0 fails, leaving 2, and it sleeps; attempt 1
        /// fails, leaving 1, and it sleeps; attempt 2 fails, retryTimes is 0, and it rethrows. That
        /// gives at most three calls and two seconds of sleeping.
        /// </summary>
        private T ExecuteWithRetry<T>(Func<T> func, int maxRetryCount = 3)
        {
            for (int i = 0; i < maxRetryCount; i++)
            {
                try
                {
                    return func();
                }
                catch (CustomHttpException customEx)
                {
                    // The key is reset before the retry decision, so an expiry clears it even when
                    // the request is not retried.
                    if (customEx.IsClientSessionExpired())
                    {
                        _sessionKeyHolder.ResetSessionKey();
                    }
                    if (customEx.NeedRetry())
                    {
                        var retryTimes = maxRetryCount - i - 1;
                        if (retryTimes > 0)
                        {
                            Log.LogCustomHttpException(customEx, $"Request will be retried {retryTimes} times");
                            System.Threading.Thread.Sleep(1000);
                            continue;
                        }
                        throw;
                    }
                    Log.Error("Http request processing error", customEx);
                    throw;
                }
                catch (Exception e)
                {
                    // The unwrapped exception is used for classification. The SocketException path
                    // and the final fallback use throw, which rethrows the exception as originally
                    // caught.
                    var ex = e.Unwrap();

                    if (ex is TaskCanceledException tcEx)
                    {
                        // Cancellation is never retried; HttpClient reports its timeout this way.
                        throw tcEx;
                    }

                    if (ex is SocketException socketEx)
                    {
                        var retryTimes = maxRetryCount - i - 1;
                        if (retryTimes > 0)
                        {
                            Log.LogSocketException(socketEx, $"Request will be retried {retryTimes} times");
                            System.Threading.Thread.Sleep(1000);
                            continue;
                        }
                        throw;
                    }

                    Log.Error("Http request processing error", ex);
                    throw;
                }
            }
            // Reached only when maxRetryCount is 0 or less, because every loop iteration either
            // returns, continues to the next attempt, or throws.
            return default(T);
        }

        public void SendWaiters(WaiterInfo[] waiters)
        {
            ExecuteWithRetry(() => _client.SendWaiters(new WaitersSyncMessage { Waiters = waiters }));
            Log.Info("WaiterInfos was sent");
        }
    }
}
