/*
 * Describes one tax entry of a fiscal register: an identifier, a name, a decimal percentage and
 * two flags. The only constructor sets all five together, and setters allow later changes.
 */
using System;

namespace Brarovo.Front.Api.V6Preview4.Data.Device.Results
{
	[Serializable]
	public class FiscalRegisterTaxItem
	{
		string taxId;
		bool isTaxable;
		bool isCalculated;
		decimal taxPercent;
		string taxName;

		public string TaxId
		{
			get { return taxId; }
			set { taxId = value; }
		}

		public bool IsTaxable
		{
			get { return isTaxable; }
			set { isTaxable = value; }
		}

		public bool IsCalculated
		{
			get { return isCalculated; }
			set { isCalculated = value; }
		}

		public decimal TaxPercent
		{
			get { return taxPercent; }
			set { taxPercent = value; }
		}

		public string TaxName
		{
			get { return taxName; }
			set { taxName = value; }
		}

		/// <summary>
		/// Assigns the fields directly without validation, so null strings and any percentage
		/// value, including negative ones, are kept as passed.
		/// </summary>
		public FiscalRegisterTaxItem(string taxId, bool isTaxable, bool isCalculated, decimal taxPercent, string taxName)
		{
			this.taxId = taxId;
			this.isTaxable = isTaxable;
			this.isCalculated = isCalculated;
			this.taxPercent = taxPercent;
			this.taxName = taxName;
		}
	}
}
