/*
 * Holds settings common to every device: a display name, an autorun flag, a code, an optional
 * device id, a list of polymorphic DeviceSetting entries, and customer display settings. It is
 * marked as an XML root and is the base of CashRegisterSettings. All reference members start null.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Brarovo.Front.Api.V6Preview4.Attributes.JetBrains;

namespace Brarovo.Front.Api.V6Preview4.Data.Device.Settings
{
	[Serializable]
	[XmlRoot]
	public class DeviceSettings
	{
		string friendlyName;
		bool autorun;
		string code;

		Guid? deviceId;
		[XmlElement] List<DeviceSetting> settings;
		InternalCustomerDisplaySettings customerDisplaySettings;
		
		[CanBeNull]
		public string FriendlyName
		{
			get { return friendlyName; }
			set { friendlyName = value; }
		}

		public bool Autorun
		{
			get { return autorun; }
			set { autorun = value; }
		}

		/// <summary>
		/// The annotation is not enforced: a new instance holds null until Code is set, and the
		/// setter accepts null.
		/// </summary>
		[NotNull]
		public string Code
		{
			get { return code; }
			set { code = value; }
		}

		public Guid? DeviceId
		{
			get { return deviceId; }
			set { deviceId = value; }
		}

		public List<DeviceSetting> Settings
		{
			get { return settings; }
			set { settings = value; }
		}

		public InternalCustomerDisplaySettings CustomerDisplaySettings
		{
			get { return customerDisplaySettings; }
			set { customerDisplaySettings = value; }
		}

		public DeviceSettings()
		{
		}
	}
}
