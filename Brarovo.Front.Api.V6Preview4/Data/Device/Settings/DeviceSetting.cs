/*
 * An abstract base that holds the name and label every device setting shares. The XmlInclude
 * attributes tell XmlSerializer which derived types may appear where a DeviceSetting is declared,
 * for example in the DeviceSettings.Settings list. XmlSerializer rejects a subclass that is not
 * listed here when it meets one in that position.
 */
using System;
using System.Xml.Serialization;

namespace Brarovo.Front.Api.V6Preview4.Data.Device.Settings
{
	[Serializable]
	[XmlInclude(typeof(DeviceBooleanSetting))]
	[XmlInclude(typeof(DeviceCustomEnumSetting))]
	[XmlInclude(typeof(DeviceCustomEnumSettingValue))]
	[XmlInclude(typeof(DeviceNumberSetting))]
	[XmlInclude(typeof(DeviceNumberSettingKind))]
	[XmlInclude(typeof(DeviceStringSetting))]
	public abstract class DeviceSetting
	{
		string name;
		string label;

		public string Name
		{
			get { return name; }
			set { name = value; }
		}

		public string Label
		{
			get { return label; }
			set { label = value; }
		}

		// Serialization
		public DeviceSetting()
		{
		}

		/// <summary>
		/// Used by the subclasses' named constructors. Both strings are stored as given, including
		/// null.
		/// </summary>
		public DeviceSetting(string name, string label)
		{
			this.name = name;
			this.label = label;
		}
	}
}
