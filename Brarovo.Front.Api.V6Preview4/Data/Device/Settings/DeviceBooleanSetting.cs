/*
 * A named, labelled on/off device setting. Value starts false, and neither constructor changes it.
 */
using System;

namespace Brarovo.Front.Api.V6Preview4.Data.Device.Settings
{
	[Serializable]
	public class DeviceBooleanSetting : DeviceSetting
	{
		bool value;

		public bool Value
		{
			get { return value; }
			set { this.value = value; }
		}

		// Serialization
		public DeviceBooleanSetting()
		{
		}

		public DeviceBooleanSetting(string name, string label)
			: base(name, label)
		{
		}
	}
}
