/*
 * Builds an extra bill-cheque block that shows the card and bonus payments already applied to an
 * order and the sum left to pay. It looks the order up in the repository and takes the first
 * payment of each configured payment type. It returns an empty BillCheque when the order is
 * missing or has neither payment. Log must be assigned before use, since it is dereferenced
 * without a check.
 */
using System;
using System.Linq;
using Brarovo.Front.Api.V6Preview4.Data.Cheques;
using Brarovo.Front.Api.V6Preview4.Data.Orders;
using Brarovo.Front.Api.V6Preview4.Data.Payments;
using DalroFen.Helpers;
using DalroFen.Repositories;
using DalroFen.Services;
using RendaRa.UI.Properties;

namespace DalroFen.Observers
{
	public sealed class BillChequePrintingObserver
	{
		private readonly IOrdersRepository _ordersRepository;
		private readonly SolvonorPaymentCollection _paymentsCollection;

		public ILog Log { get; set; }

		public BillChequePrintingObserver(IOrdersRepository ordersRepository, SolvonorPaymentCollection paymentsCollection)
		{
			_ordersRepository = ordersRepository;
			_paymentsCollection = paymentsCollection;
		}

		public BillCheque OnBillChequePrinting(Guid orderId)
		{
			var order = _ordersRepository.TryGetOrderById(orderId);
			if (order == null)
			{
				Log.Warn($"Order with id: {orderId} was not yet created.");
				return new BillCheque();
			}

			var payments = GetPayments(order);
			if (payments.IsEmpty())
			{
				Log.Warn($"In Order with id: {orderId} not payments.");
				return new BillCheque();
			}

			var cheque = new ChequeBuilder();
			cheque.AddLine("f2");
			if (payments.CardPayment > 0)
			{
				// Paid amounts are printed negated, so they read as deductions from the total.
				cheque.AddPair("f0", Resources.CardPayment, Money.Print(-payments.CardPayment, Money.DecimalPoints), false);
			}

			if (payments.BonusPayment > 0)
			{
				cheque.AddPair("f0", Resources.BonusPayment, Money.Print(-payments.BonusPayment, Money.DecimalPoints), false);
			}

			cheque.AddPair("f1", Resources.SumToPay, Money.Print(payments.SumToPay, Money.DecimalPoints), false);
			cheque.WrapToSplit();
			var infoBlock = cheque.WrapToSplit();
			Log.Info(infoBlock.ToString());
			return new BillCheque
			{
				BeforeFooter = infoBlock
			};
		}

		private Payments GetPayments(IOrder order)
		{
			// Only the first payment of each type counts; further payments of the same type are
			// ignored.
			var cardPayment = order.Payments?.FirstOrDefault(x => x.Type.Id == _paymentsCollection.CardPaymentTypeId);
			var bonusPayment = order.Payments?.FirstOrDefault(x => x.Type.Id == _paymentsCollection.BonusPaymentTypeId);
			return new Payments(order.FullSum, cardPayment?.Sum, bonusPayment?.Sum);
		}

		private sealed class Payments
		{
			public decimal FullSum { get; }
			public decimal CardPayment { get; }
			public decimal BonusPayment { get; }

			/// <summary>
			/// Example: a full sum of 1000, a card payment of 600 and a bonus payment of 150 leave
			/// 250 to pay.
			/// </summary>
			public decimal SumToPay => FullSum - CardPayment - BonusPayment;

			public Payments(decimal fullSum, decimal? cardPayment, decimal? bonusPayment)
			{
				// A missing payment becomes 0, which IsEmpty treats as absent.
				CardPayment = cardPayment ?? default;
				BonusPayment = bonusPayment ?? default;
				FullSum = fullSum;
			}

			public bool IsEmpty()
			{
				return CardPayment == 0 && BonusPayment == 0;
			}
		}
	}
}
