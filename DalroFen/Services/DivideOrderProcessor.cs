/*
 * Handles a divide-order command by asking the divide service to bill the order with division and
 * reporting the resulting orders to the API client. A request older than 30 seconds, an empty
 * result and a success each send a DivideResult and return true. If any resulting order is still
 * in New status, a warning is shown through IWarnOrders, no result is sent and false is returned.
 * Exceptions from the service or the client are not caught here and reach the caller.
 */
using System;
using System.Linq;
using DalroFen.ApiClients.Solvonor;
using DalroFen.ApiClients.Solvonor.Dto;
using DalroFen.Helpers;

namespace DalroFen.Services
{
    public sealed class DivideOrderProcessor : IOrderCommandProcessor
    {
        private readonly IApiClient _client;
        private readonly TimeCorrector _timeCorrector;
        private readonly IDivideOrderService _divideOrderService;
        private readonly IWarnOrders _warnOrders;

        public ILog Log { private get; set; } = NullLogger.Instance;

        public DivideOrderProcessor(IApiClient client, TimeCorrector timeCorrector, IDivideOrderService divideOrderService,
            IWarnOrders warnOrders)
        {
            _client = client;
            _timeCorrector = timeCorrector;
            _divideOrderService = divideOrderService;
            _warnOrders = warnOrders;
        }

        public string Command => OrderCommandType.DivideOrder.ToString();

        public bool ProcessRequest(OrderRequest request)
        {
            var outdated = _timeCorrector.IsTimeoutExpired(request, TimeSpan.FromSeconds(30));
            if (outdated)
            {
                SendRequestStatus(new DivideResult
                {
                    RequestIndex = request.Index,
                    ParentOrderId = request.OrderId,
                    Message = $"OrderDivide request expired OrderId: {request.OrderId}.",
                    Status = RequestStatus.Failure
                });
                return true;
            }
            return BillWithDivide(request);
        }

        private bool BillWithDivide(OrderRequest request)
        {
            var orderId = request.OrderId;
            Log.ReqInfo(request, $"BillWithDivide for order {orderId} started.");
            var orders = _divideOrderService.BillWithDivide(orderId);
            Log.ReqInfo(request, $"BillWithDivide for order {orderId} completed.");
            // An empty array is reported as the order not being found.
            if (orders.Length == 0)
            {
                SendRequestStatus(new DivideResult
                {
                    RequestIndex = request.Index,
                    ParentOrderId = request.OrderId,
                    Message = $"Order not found. OrderId: {request.OrderId}.",
                    Status = RequestStatus.Failure,
                });
                return true;
            }
            // Any order left in New status is taken as the order being open elsewhere. The warning
            // text uses that order's number but is attached to the parent order id.
            var newOrder = orders.FirstOrDefault(o => o.Order.Status == VelreniaOrderStatus.New);
            if (newOrder != null)
            {
                Log.ReqWarn(request, $"Order already in use. Order {newOrder.Order.Id}");
                _warnOrders.ShowOrderWarning(orderId, "Гость пытается выбить пречек. Закройте экран заказа " + newOrder.Order.Number);
                return false;
            }
            // A success result carries every returned order and no message, so SendRequestStatus
            // logs nothing for it.
            SendRequestStatus(new DivideResult { RequestIndex = request.Index, ParentOrderId = orderId, Status = RequestStatus.Success, Orders = orders });
            return true;
        }

        /// <summary>
        /// Unlike the delete processor, errors from the client call are not caught here.
        /// </summary>
        private void SendRequestStatus(DivideResult result)
        {
            if (!string.IsNullOrEmpty(result.Message))
            {
                if (result.Status == RequestStatus.Success)
                    Log.ReqInfo(result, result.Message);
                else
                    Log.ReqWarn(result, result.Message);
            }
            _client.ConfirmOrderDivide(result.ParentOrderId, result);
        }
    }
}
