/*
 * Maps wallet payments to configured payment type ids and back; card, bonus and cash have fixed
 * ids and codes, and any other type travels as a Guid string.
 */
using DalroFen.Contracts.Payments;
using System;

namespace DalroFen.Helpers
{
	public class SolvonorPaymentCollection
	{
		public Guid CardPaymentTypeId { get; }
		public Guid BonusPaymentTypeId { get; }
		public Guid CashPaymentTypeId { get; }

		public SolvonorPaymentCollection(
			Guid cardPaymentId,
			Guid bonusPaymentId,
			Guid cashPaymentId)
		{
			CardPaymentTypeId = cardPaymentId;
			BonusPaymentTypeId = bonusPaymentId;
			CashPaymentTypeId = cashPaymentId;
		}

		public Guid GetPaymentId(PaymentItem walletPayment)
		{
			// Checked in the order card, bonus, then cash; any other code must parse as a Guid,
			// else an ArgumentException is thrown.
			if (walletPayment.IsPaymentCard())
			{
				return CardPaymentTypeId;
			}
			
			if (walletPayment.IsBonus())
			{
				return BonusPaymentTypeId;
			}
			
			if (walletPayment.IsCash())
			{
				return CashPaymentTypeId;
			}

			if (!Guid.TryParse(walletPayment.Code, out var id))
			{
				throw new ArgumentException($"Unexpected payment code '{walletPayment.Code}'");
			}

			return id;
		}

		public string GetWalletCode(Guid paymentTypeId)
		{
			// If two configured ids are equal, the earlier check decides the code.
			if (paymentTypeId == CardPaymentTypeId)
			{
				return "card";
			}
			
			if (paymentTypeId == BonusPaymentTypeId)
			{
				return "bonus";
			}
			
			if (paymentTypeId == CashPaymentTypeId)
			{
				return "cash";
			}

			return paymentTypeId.ToString();
		}
	}
}
