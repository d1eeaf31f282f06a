/*
 * Collects payment and external-data changes for one order in a single edit session and sends them
 * all on Commit. Each builder method records one change and returns the same adapter, so calls can
 * be chained. Nothing reaches the service until Commit submits the session with the shared
 * credentials.
 */
using Brarovo.Front.Api.V6Preview4.Data.Payments;
using Brarovo.Front.Api.V6Preview4.Editors;
using Brarovo.Front.Api.V6Preview4.Editors.Stubs;

namespace DalroFen.BrarovoApi
{
    public class OrderEditSessionAdapter<TOrder> where TOrder : IOrderStub
    {
        private readonly BrarovoApiServices _brarovoApi;
        private readonly IEditSession _editSession;
        public TOrder Order { get; }

        public OperationServiceAdapter OperationServiceAdapter { get; }

        public OrderEditSessionAdapter(OperationServiceAdapter operationServiceAdapter, BrarovoApiServices brarovoApi, TOrder order)
        {
            _brarovoApi = brarovoApi;
            // One edit session is created per adapter, and every chained change is recorded in it.
            _editSession = brarovoApi.OperationService.CreateEditSession();
            OperationServiceAdapter = operationServiceAdapter;
            Order = order;
        }

        public void Commit()
        {
            _brarovoApi.OperationService.SubmitChanges(_brarovoApi.Credentials, _editSession);
        }

        public OrderEditSessionAdapter<TOrder> AddOrUpdateExternalData(string key, string value)
        {
            _editSession.AddOrderExternalData(key, value, Order);
            return this;
        }

        public OrderEditSessionAdapter<TOrder> Add(decimal paymentAmount, bool paymentIsProcessed, IPaymentItemAdditionalData paymentAdditionalData, IPaymentType paymentType)
        {
            // Payment types that allow external processing keep the processed flag; for other
            // types the flag is dropped and a plain payment item is added.
            if (paymentType.CanBeExternalProcessed)
            {
                _editSession.AddExternalPaymentItem(
                    paymentAmount,
                    paymentIsProcessed,
                    paymentAdditionalData,
                    paymentType,
                    Order);
            }
            else
            {
                _editSession.AddPaymentItem(
                    paymentAmount,
                    paymentAdditionalData,
                    paymentType,
                    Order);
            }

            return this;
        }

        /// <summary>
        /// Adds a plain payment item whatever the payment type allows, unlike Add, which checks
        /// CanBeExternalProcessed.
        /// </summary>
        public OrderEditSessionAdapter<TOrder> AddPaymentItem(decimal paymentAmount, IPaymentItemAdditionalData paymentAdditionalData, IPaymentType paymentType)
        {
            _editSession.AddPaymentItem(
                    paymentAmount,
                    paymentAdditionalData,
                    paymentType,
                    Order);
            return this;
        }

        public OrderEditSessionAdapter<TOrder> Delete(params IPaymentItem[] paymentItems)
        {
            // Each item is deleted through the call that matches its IsExternal flag; with no
            // items passed, the session is left unchanged.
            foreach (var paymentItem in paymentItems)
            {
                if (paymentItem.IsExternal)
                {
                    _editSession.DeleteExternalPaymentItem(paymentItem, Order);
                }
                else
                {
                    _editSession.DeletePaymentItem(paymentItem, Order);
                }
            }

            return this;
        }
    }
}
