/*
 * Converts between decimal amounts and whole cents and formats amounts for display in the current
 * culture.
 */
using System;
using System.Globalization;

namespace DalroFen.Helpers
{
	public static class Money
	{
		public const int CentsPerUnit = 100;
		public const int DecimalPoints = 2;

		public static decimal FromCents(this long cents)
		{
			return decimal.Round((decimal)cents / CentsPerUnit, DecimalPoints);
		}

		public static long ToCents(this decimal amount)
		{
			// The cast truncates toward zero: 1.239 becomes 123.
			return (long)(amount * CentsPerUnit);
		}

		public static string Print(decimal amount, int decimals)
		{
			return Math.Round(amount, decimals).ToString("n" + Math.Max(decimals, 0), CultureInfo.CurrentCulture);
		}
	}
}
