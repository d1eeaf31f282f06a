/*
 * Looks an order up by id, then opens an edit session on it or runs external prepayment for chosen
 * payments.
 */
using Brarovo.Front.Api.V6Preview4;
using Brarovo.Front.Api.V6Preview4.Data.Orders;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DalroFen.BrarovoApi.Extensions
{
	internal static class OperationServiceAdapterExtensions
	{
		public static OrderEditSessionAdapter<IOrder> CreateOrderEditSession(this OperationServiceAdapter operationService, Guid orderId)
		{
			var order = operationService.GetOrderById(orderId);
			return operationService.CreateEditSession(order);
		}

		public static void ProcessExternalPrepay(this OperationServiceAdapter operationService, Guid orderId, IEnumerable<Guid> paymentIds)
		{
			var order = operationService.GetOrderById(orderId);
			// Ids are matched to payment type ids and the first payment of that type wins;
			// unmatched ids and non-external payments are skipped silently.
			foreach (Guid paymentId in paymentIds)
			{
				var payment = order.Payments.FirstOrDefault(x => x.Type.Id == paymentId);
				if (payment != null && payment.IsExternal)
				{
					operationService.ProcessExternalPrepay(order, payment);
				}
			}
		}
	}
}
