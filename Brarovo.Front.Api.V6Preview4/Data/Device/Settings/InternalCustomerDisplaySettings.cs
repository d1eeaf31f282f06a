/*
 * Configures a customer display: whether it is on, the text shown when idle, and its size in
 * characters and rows. The four-argument constructor sets all of these at once, while the empty
 * one leaves false, null and zeros for serializers.
 */
using System;

namespace Brarovo.Front.Api.V6Preview4.Data.Device.Settings
{
	[Serializable]
	public class InternalCustomerDisplaySettings
	{
		bool isEnabled;
		string idleText;
		int chars;
		int rows;

		public bool IsEnabled
		{
			get { return isEnabled; }
			set { isEnabled = value; }
		}

		public string IdleText
		{
			get { return idleText; }
			set { idleText = value; }
		}

		public int Chars
		{
			get { return chars; }
			set { chars = value; }
		}

		public int Rows
		{
			get { return rows; }
			set { rows = value; }
		}

		public InternalCustomerDisplaySettings()
		{
		}

		/// <summary>
		/// The values are stored without checks, so zero or negative sizes and a null idle text are
		/// kept.
		/// </summary>
		public InternalCustomerDisplaySettings(bool isEnabled, string idleText, int chars, int rows)
		{
			this.isEnabled = isEnabled;
			this.idleText = idleText;
			this.chars = chars;
			this.rows = rows;
		}
	}
}
