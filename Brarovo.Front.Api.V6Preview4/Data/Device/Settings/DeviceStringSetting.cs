/*
 * A text device setting with a current value, a maximum length and an optional list of allowed
 * values. Nothing here checks Value against MaxLength or AllowedValues. A new instance has
 * MaxLength 0 and a null AllowedValues list.
 */
using System;
using System.Collections.Generic;

namespace Brarovo.Front.Api.V6Preview4.Data.Device.Settings
{
	[Serializable]
	public class DeviceStringSetting : DeviceSetting
	{
		string value;
		int maxLength;
		List<string> allowedValues;

		public string Value
		{
			get { return value; }
			set { this.value = value; }
		}

		public int MaxLength
		{
			get { return maxLength; }
			set { maxLength = value; }
		}

		public List<string> AllowedValues
		{
			get { return allowedValues; }
			set { allowedValues = value; }
		}

		public DeviceStringSetting()
		{
		}

		public DeviceStringSetting(string name, string label)
			: base(name, label)
		{ }
	}
}
