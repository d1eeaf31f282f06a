/*
 * Appends a check digit to a barcode, first prefixing "5" to six-character input.
 */
namespace DalroFen.Helpers
{
	public static class BarcodeHelper
	{
		private const int ZeroCharCode = 48;

		public static string Sign(string barcode)
		{
			if (barcode.Length == 6)
			{
				barcode = "5" + barcode;
			}

			char lastChar = GetLastChar(barcode);
			return barcode + lastChar;
		}

		private static char GetLastChar(string barcodeString)
		{
			var controlSum = 0;
			for (var i = 0; i < 7; i++)
			{
				// Digits are weighted 3,1,3,... and the result is the gap to the next multiple of
				// ten: 5000001 sums to 18, giving 2.
				controlSum += (barcodeString[i] - ZeroCharCode) * ((i + 1) % 2 != 0 ? 3 : 1);
			}

			var revFloatPart = (controlSum / 10 + (controlSum % 10 == 0 ? 0 : 1)) * 10;
			controlSum = revFloatPart - controlSum;
			return (char)(controlSum + ZeroCharCode);
		}
	}
}
