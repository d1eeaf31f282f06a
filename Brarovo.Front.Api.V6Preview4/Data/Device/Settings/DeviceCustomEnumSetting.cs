/*
 * A named device setting whose choices are kept as a list of DeviceCustomEnumSettingValue items,
 * with an IsList flag. Both constructors leave Values null and IsList false, so callers must
 * assign the list before enumerating it.
 */
using System;
using System.Collections.Generic;

namespace Brarovo.Front.Api.V6Preview4.Data.Device.Settings
{
	[Serializable]
	public class DeviceCustomEnumSetting : DeviceSetting
	{
		bool isList;
		List<DeviceCustomEnumSettingValue> values;

		public bool IsList
		{
			get { return isList; }
			set { isList = value; }
		}

		public List<DeviceCustomEnumSettingValue> Values
		{
			get { return values; }
			set { values = value; }
		}

		public DeviceCustomEnumSetting()
		{
		}

		public DeviceCustomEnumSetting(string name, string label)
		    : base(name, label)
		{
		}
	}
}
