/*
 * Extends DeviceSettings with entries for cash registers: a number setting for a font width, a
 * custom enum setting, and lists of fiscal tax items and payment types. All four start null.
 */
using System;
using System.Collections.Generic;
using Brarovo.Front.Api.V6Preview4.Attributes.JetBrains;
using Brarovo.Front.Api.V6Preview4.Data.Device.Results;

namespace Brarovo.Front.Api.V6Preview4.Data.Device.Settings
{
	[Serializable]
	public class CashRegisterSettings : DeviceSettings
	{
		DeviceNumberSetting font0Width;
		DeviceCustomEnumSetting ofdProtocolVersion;
		
		/// <summary>
		/// The setters store the passed List reference rather than a copy, so later changes to the
		/// caller's list show through these properties.
		/// </summary>
		List<FiscalRegisterTaxItem> fiscalRegisterTaxItems;
		List<FiscalRegisterPaymentType> fiscalRegisterPaymentTypes;

		[CanBeNull]
		public DeviceNumberSetting Font0Width
		{
			get { return font0Width; }
			set { font0Width = value; }
		}

		[CanBeNull]
		public DeviceCustomEnumSetting OfdProtocolVersion
		{
			get { return ofdProtocolVersion; }
			set { ofdProtocolVersion = value; }
		}

		public List<FiscalRegisterTaxItem> FiscalRegisterTaxItems
		{
			get { return fiscalRegisterTaxItems; }
			set { fiscalRegisterTaxItems = value; }
		}

		public List<FiscalRegisterPaymentType> FiscalRegisterPaymentTypes
		{
			get { return fiscalRegisterPaymentTypes; }
			set { fiscalRegisterPaymentTypes = value; }
		}

		// Serialization
		public CashRegisterSettings()
		{
		}
	}
}
