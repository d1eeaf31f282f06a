/*
 * Handles a delete-order command. If the time corrector reports the request as older than 30
 * seconds, a failure is reported without deleting. Otherwise the order service deletes the order
 * and a success result is sent to the API client. Log defaults to a no-op logger and is write-only
 * from outside.
 */
using System;
using DalroFen.ApiClients.Solvonor;
using DalroFen.ApiClients.Solvonor.Dto;

namespace DalroFen.Services
{
    public class DeleteOrderProcessor : IOrderCommandProcessor
    {
        private readonly IApiClient _client;
        private readonly IOrderService _orderService;
        private readonly TimeCorrector _timeCorrector;

        public ILog Log { private get; set; } = NullLogger.Instance;

        public string Command { get; } = OrderCommandType.DeleteOrder.ToString();

        public DeleteOrderProcessor(IApiClient client, TimeCorrector timeCorrector, IOrderService orderService)
        {
            _client = client;
            _timeCorrector = timeCorrector;
            _orderService = orderService;
        }

        public bool ProcessRequest(OrderRequest request)
        {
            var outdated = _timeCorrector.IsTimeoutExpired(request, TimeSpan.FromSeconds(30));
            if (outdated)
            {
                TrySendRequestStatus(new DeleteResult
                {
                    OrderId = request.OrderId,
                    RequestIndex = request.Index,
                    Message = $"DeleteOrder request expired OrderId: {request.OrderId}.",
                    Status = RequestStatus.Failure
                });
                // Returns true even though nothing was deleted, because the failure result has
                // already been sent.
                return true;
            }
            return TryDelete(request);
        }

        private bool TryDelete(OrderRequest request)
        {
            try
            {
                _orderService.DeleteOrder(request.OrderId);
                TrySendRequestStatus(new DeleteResult
                {
                    OrderId = request.OrderId,
                    RequestIndex = request.Index,
                    Message = $"DeleteOrder success OrderId: {request.OrderId}.",
                    Status = RequestStatus.Success
                });
                return true;
            }
            catch (Exception ex)
            {
                Log.Error($"Failed to delete order {request.OrderId}", ex);
                return false;
            }
        }

        /// <summary>
        /// Logs the message at info or warning level by status, then sends the result. Send errors
        /// are logged and swallowed, so they never change what ProcessRequest returns.
        /// </summary>
        private void TrySendRequestStatus(DeleteResult result)
        {
            try
            {
                if (!string.IsNullOrEmpty(result.Message))
                {
                    if (result.Status == RequestStatus.Success)
                        Log.ReqInfo(result, result.Message);
                    else
                        Log.ReqWarn(result, result.Message);
                }
                _client.ConfirmOrderDelete(result);
            }
            catch (Exception ex)
            {
                Log.Error($"Failed to send {nameof(DeleteResult)} for order {result.OrderId}", ex);
            }
        }
    }
}
