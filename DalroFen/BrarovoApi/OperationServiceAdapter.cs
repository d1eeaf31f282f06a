/*
 * Wraps the plugin operation service so callers can read orders and payment types, open edit
 * sessions and process or close payments without handling credentials. Every write call takes the
 * credentials held in the shared BrarovoApiServices. Each edit session also receives this adapter,
 * so code that holds only the session can still reach these methods.
 */
using System;
using Brarovo.Front.Api.V6Preview4.Data.Orders;
using Brarovo.Front.Api.V6Preview4.Data.Payments;
using Brarovo.Front.Api.V6Preview4.Editors.Stubs;

namespace DalroFen.BrarovoApi
{
    public class OperationServiceAdapter
    {
        private readonly BrarovoApiServices _brarovoApi;

        public OperationServiceAdapter(BrarovoApiServices brarovoApi)
        {
            _brarovoApi = brarovoApi;
        }

        public IOrder GetOrderById(Guid orderId)
        {
            return _brarovoApi.OperationService.GetOrderById(orderId);
        }

        /// <summary>
        /// Создает сессию на создание и изменение платежей по заказу.
        /// </summary>
        public OrderEditSessionAdapter<TOrder> CreateEditSession<TOrder>(TOrder order)
            where TOrder : IOrderStub
        {
            return new OrderEditSessionAdapter<TOrder>(this, _brarovoApi, order);
        }
        public void ProcessExternalPrepay(IOrder order, IPaymentItem paymentItem)
        {            
            _brarovoApi.OperationService.ProcessPrepay(_brarovoApi.Credentials, order, paymentItem, null);
        }

        /// <summary>
        /// Takes only an ID and fetches the order itself, so a caller needs no order object to pay
        /// and close it.
        /// </summary>
        public void PayAndClose(Guid orderId)
        {
            var order = _brarovoApi.OperationService.GetOrderById(orderId);
            _brarovoApi.OperationService.PayOrder(_brarovoApi.Credentials, order);
        }

        /// <summary>
        /// The service signals a missing key with null, which becomes the false result; an empty
        /// string still counts as found.
        /// </summary>
        public bool TryGetOrderExternalDataByKey(IOrder order, string key, out string value)
        {
            value = _brarovoApi.OperationService.TryGetOrderExternalDataByKey(order.Id, key);
            return value != null;
        }

        public IPaymentType GetPaymentTypeById(Guid paymentTypeId)
        {
            return _brarovoApi.OperationService.GetPaymentTypeById(paymentTypeId);
        }

        /// <summary>
        /// Only external payment items go through prepay processing; for any other item this call
        /// does nothing.
        /// </summary>
        public void ProcessPayment(IOrder order, IPaymentItem paymentItem)
        {
            if (paymentItem.IsExternal)
            {
                _brarovoApi.OperationService.ProcessPrepay(_brarovoApi.Credentials, order, paymentItem, null);
            }
        }
    }
}
