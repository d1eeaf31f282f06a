/*
 * A numeric device setting with optional lower and upper bounds, an optional current value and a
 * DeviceNumberSettingKind. The bounds are only stored, and Value is never compared against them.
 */
using System;

namespace Brarovo.Front.Api.V6Preview4.Data.Device.Settings
{
	[Serializable]
	public class DeviceNumberSetting : DeviceSetting
	{
		decimal? minValue;
		decimal? maxValue;
		decimal? value;
		DeviceNumberSettingKind settingKind;

		public Decimal? MinValue
		{
			get { return minValue; }
			set { minValue = value; }
		}

		public Decimal? MaxValue
		{
			get { return maxValue; }
			set { maxValue = value; }
		}

		public Decimal? Value
		{
			get { return value; }
			set { this.value = value; }
		}

		public DeviceNumberSettingKind SettingKind
		{
			get { return settingKind; }
			set { settingKind = value; }
		}

		public DeviceNumberSetting()
		{
		}

		/// <summary>
		/// Unlike the base constructor, this takes its own values first and name and label last.
		/// Null bounds and a null value are stored as null without checks.
		/// </summary>
		public DeviceNumberSetting(decimal? minValue, decimal? maxValue, decimal? value,
			DeviceNumberSettingKind settingKind, string name, string label)
			: base(name, label)
		{
			this.minValue = minValue;
			this.maxValue = maxValue;
			this.value = value;
			this.settingKind = settingKind;
		}
	}
}
