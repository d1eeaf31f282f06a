/*
 * Merges payment requests into an order edit session, one payment per payment type, replacing any
 * payment of that type the order already has.
 */
using DalroFen.Contracts.Payments;
using Brarovo.Front.Api.V6Preview4.Data.Orders;
using Brarovo.Front.Api.V6Preview4.Data.Payments;
using System.Collections.Generic;
using System.Linq;

namespace DalroFen.BrarovoApi.Extensions
{
	internal static class PaymentExtensions
	{
		public static OrderEditSessionAdapter<TOrder> AddOrReplacePayments<TOrder>(this OrderEditSessionAdapter<TOrder> editSession, IEnumerable<BraratroPayment> payments, bool onlyInternal = false)
			where TOrder : IOrder
		{
			var paymentGroups = from p in payments
								group p by p.PaymentTypeId;

			foreach (var paymentGroup in paymentGroups)
			{
				var paymentTypeId = paymentGroup.Key;
				var currentPayment = editSession.Order.Payments.FirstOrDefault(x => x.Type.Id == paymentTypeId);
				if (currentPayment != null)
				{
					editSession.Delete(currentPayment);
				}

				// Requests of one type collapse: amounts are summed, and the first request
				// supplies IsProcessed and the additional data; e.g. card requests of 100 and 50
				// give one card payment of 150.
				var paymentRequest = paymentGroup.First();
				var paymentAmount = paymentGroup.Sum(x => x.Amount);
				// The old payment is already deleted, so a total of zero or less just removes that
				// type.
				if (paymentAmount <= 0)
				{
					continue;
				}

				var paymentType = editSession.OperationServiceAdapter.GetPaymentTypeById(paymentTypeId);
				if (onlyInternal)
				{
					editSession.AddPaymentItem(paymentAmount, (IPaymentItemAdditionalData)paymentRequest.AdditionalData, paymentType);
				}
				else
				{
					editSession.Add(paymentAmount, paymentRequest.IsProcessed, (IPaymentItemAdditionalData)paymentRequest.AdditionalData, paymentType);
				}
			}

			return editSession;
		}
	}
}
