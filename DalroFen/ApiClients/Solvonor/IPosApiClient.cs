/*
 * Declares the client for the remote point-of-sale API. GetAllRequests fetches a batch of pending
 * requests starting from given event offsets, and the Confirm methods each return a typed result
 * for one kind of request: check-in, precheque, order, sub-order, dividing, deletion, payment,
 * guest contacts or electronic cheque. The remaining members push local state out: order updates,
 * events, stop list, full menu, deletion, closing, dividing, payment progress and waiters.
 */
using System;
using System.Threading.Tasks;
using DalroFen.ApiClients.Solvonor.Dto;
using DalroFen.Contracts.Payments;

namespace DalroFen.ApiClients.Solvonor
{
	public interface IPosApiClient
	{
		Task<BatchRequests> GetAllRequests(EventOffsets offsets);
		void ConfirmCheckinRequest(Guid userId, CheckinResult request);
		void ConfirmPrechequeRequest(Guid orderId, PrechequeResult request);
		void ConfirmOrderRequest(CreateResult request);
		void ConfirmSubOrderRequest(Guid orderId, SubCreateResult request);
		void ConfirmDividingRequest(Guid orderId, DivideResult result);
		void ConfirmDeletionRequest(Guid orderId, DeleteResult request);
		void ConfirmPayOrderRequest(Guid orderId, PayOrderResult request);
		void ConfirmSetGuestContactsForOrderRequest(Guid orderId, SetGuestContactsForOrderResult request);
		void ConfirmSendElectronicCheque(Guid orderId, SendElectronicChequeResult request);
		void UpdateUserInOrder(Guid orderId, UpdateUserInOrder request);
		void UpdateOrderPrechequeTime(Guid orderId, UpdateOrderPrechequeTime request);
		void UpdateOrder(Guid orderId, VelreniaOrder request);
		VelreniaUserProfile GetProfileByPaymentCode(string rpk);
		void SendEvents(SendPosEventsRequest req);
		void UpdateStopList(StopList stopList);
		Task UpdateFullMenu(MenuUpdate menuUpdate);
		void DeleteOrder(Guid orderId);
		void CloseOrder(Guid orderId);
		void DivideOrder(OrderDividedEvent request);
		/// <summary>
		/// Three overloads share this name; which one runs depends on whether the message is
		/// started, failed or finished.
		/// </summary>
		void SendPaymentMessage(PaymentStartedMessage message);
		void SendPaymentMessage(PaymentFailedMessage message);
		void SendPaymentMessage(PaymentFinishedMessage message);
		void SendWaiters(WaitersSyncMessage message);
	}
}
