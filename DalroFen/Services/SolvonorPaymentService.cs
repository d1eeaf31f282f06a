/*
 * Applies wallet payments to an order and closes it, reporting progress to the POS API as payment
 * messages. UpdatePayments converts the wallet request into one payment per type and commits them
 * in an edit session, along with the raw request stored as JSON under SolvonorPaymentsKey; it then
 * runs external prepay. PayAndClose later reads that stored request back to get the wallet order
 * id and discounts. It retries the close up to three times under one operation id, sending started
 * and finished messages, or a failed message after the last attempt.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using Brarovo.Front.Api.V6Preview4.Data.Orders;
using DalroFen.BrarovoApi;
using DalroFen.BrarovoApi.Extensions;
using DalroFen.Contracts.Payments;
using DalroFen.Helpers;
using DalroFen.ApiClients.Solvonor;
using Brarovo.Front.Api.V6Preview4.Data.Common;

namespace DalroFen.Services
{
    public class SolvonorPaymentService :  IOrderPaymentService
    {
        private const OrderStatus ExpectedOrderStatus = OrderStatus.Bill;

        public const string SolvonorPaymentsKey = "SolvonorPaymentRequest";

        private readonly OperationServiceAdapter _operationService;

        private readonly SolvonorPaymentCollection _solvonorPaymentTypes;

        private readonly IPosApiClient _posApiClient;

        private readonly ILog _logger;

        public SolvonorPaymentService(IPosApiClient posApiClient, SolvonorPaymentCollection solvonorPaymentTypes, OperationServiceAdapter operationService, ILog logger)
        {
            _solvonorPaymentTypes = solvonorPaymentTypes;
            _operationService = operationService;
            _logger = logger;
            _posApiClient = posApiClient;
        }

        public void PayAndClose(Guid orderId)
        {
            var order = _operationService.GetOrderById(orderId);

            // Only an order in Bill status can be closed, and this check runs once, before any
            // attempt.
            if (order.Status != OrderStatus.Bill)
            {
                throw new ApplicationException($"Can not close order {orderId}: expected order status {OrderStatus.Bill} but was {order.Status}");
            }

            // One operation id is shared by all attempts and the failure message, so every message
            // of this close refers to the same operation.
            var operationId = Guid.NewGuid();

            int maxAttempts = 3;
            bool succeed = false;
            List<Exception> exceptions = new List<Exception>();

            for (int i = 0; !succeed && i < maxAttempts; i++)
            {
                try
                {
                    ProcessPaymentsAndClose(orderId, operationId);
                    succeed = true;
                }
                catch (Exception e)
                {
                    exceptions.Add(e);
                    _logger.Error($"Failed to close order {orderId} (attempt {i}/{maxAttempts}): {e.Message}");
                    // Blocks the calling thread for three seconds before the next attempt,
                    // including after the last one.
                    Task.Delay(3000).Wait();
                }
            }

            if (succeed) return;

            // Builds one text from all attempt errors; for example, two failures give "0: first;
            // 1: second; ". It is used both in the failed message and in the thrown
            // AggregateException.
            var msg = string.Concat(exceptions.Select((e, i) => $"{i}: {e.Message}; "));
            FailPayment(orderId, operationId, msg);
            throw new AggregateException(msg, exceptions);
        }

        public void UpdatePayments(OrderPayment request, bool onlyInternal = false)
        {
            var braratroId = request.ExternalId;
            var payments = ToPayments(request);
            var data = BuildExternalData(request);

            // Payments and the serialized request are written in one edit session and committed
            // before ProcessUnpaidSum re-reads the order.
            _operationService.CreateOrderEditSession(braratroId)
                .AddOrReplacePayments(payments, onlyInternal)
                .AddOrUpdateExternalData(SolvonorPaymentsKey, data)
                .Commit();

            ProcessUnpaidSum(braratroId);
            _operationService.ProcessExternalPrepay(braratroId, payments.Select(x => x.PaymentTypeId).ToArray());
        }

        /// <summary>
        /// The order is re-read on each attempt. If an earlier attempt already closed it, the
        /// status is no longer Bill and only the finished message is sent.
        /// </summary>
        private void ProcessPaymentsAndClose(Guid braratroId, Guid operationId)
        {
            var order = _operationService.GetOrderById(braratroId);
            var paymentRequest = GetSolvonorPaymentRequest(order);
            // Payments are captured before closing and reused in both messages.
            var payments = GetActualPayments(braratroId);
            var walletOrderId = paymentRequest.OrderId;

            if (order.Status == OrderStatus.Bill)
            {
                foreach (var payment in order.Payments)
                {
                    if (payment.IsExternal)
                    {
                        _operationService.ProcessExternalPrepay(order, payment);
                    }
                }

                _posApiClient.SendPaymentMessage(new PaymentStartedMessage
                {
                    OperationId = operationId,
                    OrderId = walletOrderId,
                    ExternalId = braratroId,
                    Number = order.Number,
                    Payments = payments,
                    Discounts = paymentRequest.Discounts
                });

                _operationService.PayAndClose(braratroId);
            }

            _posApiClient.SendPaymentMessage(new PaymentFinishedMessage
            {
                OperationId = operationId,
                OrderId = walletOrderId,
                ExternalId = braratroId,
                CloseTime = DateTimeOffset.Now,
                Payments = payments,
                Discounts = paymentRequest.Discounts
            });
        }

        /// <summary>
        /// Errors while building or sending the failed message are only logged, so PayAndClose
        /// still throws its AggregateException.
        /// </summary>
        private void FailPayment(Guid braratroId, Guid operationId, string message)
        {
            try
            {
                var order = _operationService.GetOrderById(braratroId);
                var paymentRequest = GetSolvonorPaymentRequest(order);
                var walletOrderId = paymentRequest.OrderId;

                _posApiClient.SendPaymentMessage(new PaymentFailedMessage
                {
                    OperationId = operationId,
                    OrderId = walletOrderId,
                    ExternalId = braratroId,
                    Status = order.Status.ToString("G"),
                    Message = message,
                });
            }
            catch (Exception e)
            {
                _logger.Error("Failed to abort payments", e);
            }
        }

        /// <summary>
        /// Only logs a nonzero ResultSum and changes nothing on the order.
        /// </summary>
        private void ProcessUnpaidSum(Guid orderId)
        {
            var order = _operationService.GetOrderById(orderId);
            var sum = order.ResultSum;
            if (sum == decimal.Zero) return;

            _logger.Info($"Unpaid order {orderId} sum: {sum}");
        }

        private string BuildExternalData(OrderPayment request)
        {
            return JsonHelper.Serialize(request);
        }

        /// <summary>
        /// With no stored request, an empty OrderPayment is returned, so the wallet order id and
        /// discounts take its default values.
        /// </summary>
        private OrderPayment GetSolvonorPaymentRequest(IOrder order)
        {
            if (!_operationService.TryGetOrderExternalDataByKey(order, SolvonorPaymentsKey, out string data))
            {
                return new OrderPayment();
            }

            return JsonHelper.TryDeserialize<OrderPayment>(data);
        }


        /// <summary>
        /// Maps each order payment to its wallet code and its sum converted with ToCents.
        /// </summary>
        public PaymentItem[] GetActualPayments(Guid orderId)
        {
            var order = _operationService.GetOrderById(orderId);
            return order.Payments
                .Select(x => new PaymentItem
                {
                    Code = _solvonorPaymentTypes.GetWalletCode(x.Type.Id),
                    Sum = x.Sum.ToCents()
                }).ToArray();
        }

        /// <summary>
        /// Keeps items with a positive sum that are not discounts, converts them with FromCents,
        /// and merges items of the same payment type into one payment by summing their amounts. For
        /// example, two items of one type give one payment. The first discount item, if any, is
        /// then folded into the bonus payment.
        /// </summary>
        private IReadOnlyCollection<BraratroPayment> ToPayments(OrderPayment request)
        {
            object additionalData = SolvonorAdditionalDataBuilder.Build(request.Guest.Phone);
            var paymentItems = (request.PaymentItems ?? new List<PaymentItem>())
                .Where(x=>x.Sum>0 && !x.IsDiscount())
                .Select(x =>ToPayment(x, additionalData))
                .GroupBy(x => x.PaymentTypeId)
                .ToDictionary(x => x.Key, x => new BraratroPayment(x.Key, x.Sum(p => p.Amount), true, additionalData));
            
            AddLoyalty(paymentItems,request.PaymentItems?.FirstOrDefault(x => x.IsDiscount()), additionalData);
            
            return paymentItems.Values;
        }

        private void AddLoyalty(Dictionary<Guid,BraratroPayment> paymentItems,
            PaymentItem paymentItem, 
            object additionalData)
        {
            // Only one discount is considered. Its amount is added to any existing bonus-type
            // payment, which is replaced rather than listed twice.
            if(paymentItem == null) return;

            var bonusPaymentType = _solvonorPaymentTypes.BonusPaymentTypeId;
            var discountSum = paymentItem.Sum.FromCents();
            
            if ( paymentItems.TryGetValue(bonusPaymentType, out var paymentDto))
            {
                discountSum+=paymentDto.Amount;
            }

            var payment = new BraratroPayment(_solvonorPaymentTypes.BonusPaymentTypeId, discountSum, true, additionalData);
            paymentItems[_solvonorPaymentTypes.BonusPaymentTypeId] = payment;
        }

        private BraratroPayment ToPayment(PaymentItem walletPayment, object additionalData)
        {
            return new BraratroPayment(_solvonorPaymentTypes.GetPaymentId(walletPayment),
                walletPayment.Sum.FromCents(), true, additionalData);
        }
    }
}
