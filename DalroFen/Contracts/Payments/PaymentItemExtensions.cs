/*
 * Classifies a payment item by comparing its code with four known codes, all through one shared
 * case-insensitive helper.
 */
using System;

namespace DalroFen.Contracts.Payments
{
	public static class PaymentItemExtensions
	{
		public const string Bonus = "bonus";
		public const string PaymentCard = "card";
		public const string Discount = "discount";
		public const string Cash = "cash";

		public static bool IsPaymentCard(this PaymentItem payment)
		{
			return payment.CodeEquals(PaymentCard);
		}

		public static bool IsBonus(this PaymentItem payment)
		{
			return payment.CodeEquals(Bonus);
		}

		public static bool IsDiscount(this PaymentItem payment)
		{
			return payment.CodeEquals(Discount);
		}

		public static bool IsCash(this PaymentItem payment)
		{
			return payment.CodeEquals(Cash);
		}
		private static bool CodeEquals(this PaymentItem payment, string code)
		{
			// The comparison is ordinal and ignores case, so 'CARD' counts as a card payment. A
			// null Code matches none of the codes, while a null item throws when Code is read.
			return string.Equals(payment.Code, code, StringComparison.OrdinalIgnoreCase);
		}
	}
}
