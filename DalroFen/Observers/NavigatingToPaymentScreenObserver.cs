/*
 * When the user navigates to the payment screen, reads the guest email for the order. If an email
 * exists, it fills the operation context's cheque info so that a receipt is requested for that
 * email. In both cases it logs the outcome and reports success or failure, together with the
 * email, to the server through IApiClient.
 */
using System;
using DalroFen.ApiClients.Solvonor;
using DalroFen.ApiClients.Solvonor.Dto;
using DalroFen.Helpers;
using DalroFen.Services;
using Brarovo.Front.Api.V6Preview4;
using Brarovo.Front.Api.V6Preview4.Data.Orders;
using Brarovo.Front.Api.V6Preview4.Data.Organization;
using Brarovo.Front.Api.V6Preview4.Data.Payments;
using Brarovo.Front.Api.V6Preview4.OperationContexts;
using Brarovo.Front.Api.V6Preview4.UI;
using ILog = DalroFen.Services.ILog;

namespace DalroFen.Observers
{
	internal sealed class NavigatingToPaymentScreenObserver
	{
		private readonly IOrderService _orderService;

		private readonly IApiClient _apiClient;

		public ILog Log { get; set; }

		public NavigatingToPaymentScreenObserver(IOrderService orderService, IApiClient apiClient)
		{
			_orderService = orderService;
			_apiClient = apiClient;
		}

		public void OnNavigatingToPaymentScreen((IOrder Order, IPointOfSale PointOfSale,
			IOperationService OperationService, IViewManager ViewManager,
			INavigatingToPaymentScreenOperationContext OperationContext) t)
		{
			var orderId = t.Order.Id;
			var email = _orderService.TryGetGuestInfo(t.Order)?.Email;
			if (string.IsNullOrEmpty(email))
			{
				// A null or empty email is reported as unsuccessful, and the operation context is
				// left unchanged.
				ConfirmSendElectronicCheque(orderId, $"Order={orderId} not contains email. Electronic cheque no send", false, email);
				return;
			}

			// Phone and settlement place are left null; only the email is supplied for the
			// receipt.
			t.OperationContext.ChequeAdditionalInfo = new ChequeAdditionalInfo { NeedReceipt = true, Phone = null, Email = email, SettlementPlace = null };
			ConfirmSendElectronicCheque(orderId, $"Order={orderId} contains email={email}. Electronic cheque send", true, email);
		}

		private void ConfirmSendElectronicCheque(Guid orderId, string message, bool success, string email)
		{
			if (success)
			{
				Log.Info(message);
			}
			else
			{
				Log.Warn(message);
			}
			var result = new SendElectronicChequeResult() { Success = success, Email = email};
			// The confirmation is sent in both branches, so the server learns whether an email was
			// available.
			_apiClient.ConfirmSendElectronicCheque(orderId, result);
		}
	}
}
