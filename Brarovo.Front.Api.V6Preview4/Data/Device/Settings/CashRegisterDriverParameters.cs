/*
 * Holds a flat set of values a cash register driver reports: character widths for three fonts and
 * eight capability flags. Every field starts at zero or false, so a newly created instance claims
 * no capability and zero width until its properties are set. No property checks or links its value
 * to any other.
 */
using System;

namespace Brarovo.Front.Api.V6Preview4.Data.Device.Settings
{
	[Serializable]
	public class CashRegisterDriverParameters
	{
		/// <summary>
		/// There is one width per font index, 0, 1 and 2. They are plain ints with no range check,
		/// so negative or zero values are accepted.
		/// </summary>
		int font0Width;
		int font1Width;
		int font2Width;

		bool canPrintText;
		bool zeroCashOnClose;
		bool supportsPayInAfterSessionClose;

		bool canPrintBarcode;
		bool canPrintQRCode;

		bool canUseFontSizes;
		
		/// <summary>
		/// Both default to false, so code reading an instance that never set them sees neither
		/// operation as supported.
		/// </summary>
		bool isCancellationSupported;
		bool isBillTaskSupported;

		public int Font0Width
		{
			get { return font0Width; }
			set { font0Width = value; }
		}

		public int Font1Width
		{
			get { return font1Width; }
			set { font1Width = value; }
		}

		public int Font2Width
		{
			get { return font2Width; }
			set { font2Width = value; }
		}

		public bool CanPrintText
		{
			get { return canPrintText; }
			set { canPrintText = value; }
		}

		public bool ZeroCashOnClose
		{
			get { return zeroCashOnClose; }
			set { zeroCashOnClose = value; }
		}

		public bool SupportsPayInAfterSessionClose
		{
			get { return supportsPayInAfterSessionClose; }
			set { supportsPayInAfterSessionClose = value; }
		}

		public bool CanPrintBarcode
		{
			get { return canPrintBarcode; }
			set { canPrintBarcode = value; }
		}

		public bool CanPrintQRCode
		{
			get { return canPrintQRCode; }
			set { canPrintQRCode = value; }
		}

		public bool CanUseFontSizes
		{
			get { return canUseFontSizes; }
			set { canUseFontSizes = value; }
		}

		public bool IsCancellationSupported
		{
			get { return isCancellationSupported; }
			set { isCancellationSupported = value; }
		}

		public bool IsBillTaskSupported
		{
			get { return isBillTaskSupported; }
			set { isBillTaskSupported = value; }
		}
	}
}
