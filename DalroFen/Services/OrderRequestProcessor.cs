/*
 * Queues order requests and drains them on a timer, handing each one to the command processor
 * registered for its command type. A timer tick that overlaps a running pass is skipped through
 * Monitor.TryEnter. Each pass snapshots the keys sorted by request Index, removes each request and
 * re-adds it when its processor defers it or throws, so it is retried on a later tick. Index
 * records the highest request index ever added, and Dispose stops only the timer.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Newtonsoft.Json.Linq;
using DalroFen.ApiClients.Solvonor.Dto;

namespace DalroFen.Services
{
    public sealed class OrderRequestProcessor : IRequestProcessor<OrderRequest>, IDisposable
    {
        public ILog Log { private get; set; } = NullLogger.Instance;

        /// <summary>
        /// Stays -1 until the first request is added.
        /// </summary>
        public long Index { get; private set; } = -1;

        public OrderRequestProcessor(
            IEnumerable<IOrderCommandProcessor> orderProcessors,
            Func<TimerCallback, int, int, ITimer> timerFactory)
        {
            _timer = timerFactory(TryProcessItems, 5000, Settings.RequestProcessingInterval);
            // Command lookup ignores case, so two processors whose commands differ only in case
            // make Add throw in the constructor.
            _commandProcessors = new Dictionary<string, IOrderCommandProcessor>(StringComparer.OrdinalIgnoreCase);
            foreach (var p in orderProcessors)
            {
                _commandProcessors.Add(p.Command, p);
            }
        }

        public void AddToProcessing(OrderRequest request)
        {
            var key = GetRequestKey(request);
            // TryAdd keeps the first request for a key and silently drops a later one with the
            // same key. Index is raised anyway.
            _requests.TryAdd(key, request);
            if (request.Index > Index) Index = request.Index;
        }

        private void TryProcessItems(object o)
        {
            // A tick that arrives while a pass still holds the lock returns at once instead of
            // waiting.
            if (!Monitor.TryEnter(_lockObj)) return;
            try
            {
                // ToList takes a snapshot, so requests re-added inside the loop are not met again
                // in this pass. Requests run in ascending Index, e.g. indices 7, 3, 5 run as 3, 5,
                // 7.
                foreach (var key in _requests.OrderBy(x => x.Value.Index).Select(x => x.Key).ToList())
                {
                    // If another thread already removed the key, the whole pass ends and the
                    // remaining keys wait for the next tick.
                    if (!_requests.TryRemove(key, out var request)) return;

                    // Every attempt counts, including the one that succeeds.
                    request.TryCount++;
                    try
                    {
                        var success = ProcessItem(request);
                        if (!success)
                        {
                            _requests.TryAdd(key, request);
                        }
                    }
                    catch (Exception e)
                    {
                        // A request that throws is re-queued with no retry limit, and the error is
                        // logged with its attempt count.
                        _requests.TryAdd(key, request);
                        Log.Error($"CreateOrderRequest processing error. Attempt: {request.TryCount} Request: {request}", e);
                    }
                }
            }
            catch (Exception e)
            {
                // Catches errors outside the per-request handling, such as building the sorted
                // snapshot.
                Log.Error("CreateOrderRequest processing error", e);
            }
            finally
            {
                Monitor.Exit(_lockObj);
            }
        }

        /// <summary>
        /// Unknown command types are logged and reported as success, so they are dropped rather
        /// than retried on every tick.
        /// </summary>
        private bool ProcessItem(OrderRequest request)
        {
            Log.Info($"[{request.Index}] Processing OrderRequest Started. OrderId: {request.OrderId} CommandType: {request.CommandType}");
            if (_commandProcessors.TryGetValue(request.CommandType, out IOrderCommandProcessor proc))
            {
                var success = proc.ProcessRequest(request);
                Log.Info(success
                    ? $"[{request.Index}] Processing OrderRequest Completed. OrderId: {request.OrderId} CommandType: {request.CommandType}"
                    : $"[{request.Index}] Processing OrderRequest Deferred. OrderId: {request.OrderId} CommandType: {request.CommandType}");
                return success;
            }
            else
            {
                Log.Warn($"[{request.Index}] Processing OrderRequest NOT SUPPORTED. OrderId: {request.OrderId} CommandType: {request.CommandType}");
                return true;
            }
        }

        private static string GetRequestKey(OrderRequest request)
        {
            // Sub-order keys add the guest id, so sub-orders for different guests with the same
            // order and index do not collide. Example: "{orderId}_{guestId}_{index}" instead of
            // "{orderId}_{index}".
            return request.CommandType != OrderCommandType.CreateSubOrder.ToString()
                ? $"{request.OrderId}_{request.Index}"
                : $"{request.OrderId}_{TryParseUserId(request.CommandData)}_{request.Index}";
        }

        private static string TryParseUserId(string commandData)
        {
            // JObject.Parse throws on text that is not a JSON object, and the exception reaches
            // the caller of AddToProcessing.
            var json = JObject.Parse(commandData);
            // The camelCase path is tried before the PascalCase one. A missing id gives null,
            // which interpolates as empty text in the key.
            var token = json.SelectToken("guestInfo.id", false) ?? json.SelectToken("GuestInfo.Id", false);
            return token?.Value<string>();
        }

        private readonly object _lockObj = new object();

        private readonly ITimer _timer;
        private readonly ConcurrentDictionary<string, OrderRequest> _requests = new ConcurrentDictionary<string, OrderRequest>();
        private readonly Dictionary<string, IOrderCommandProcessor> _commandProcessors;

        public void Dispose()
        {
            _timer?.Dispose();
        }
    }
}
