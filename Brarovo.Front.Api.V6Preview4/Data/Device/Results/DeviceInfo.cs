/*
 * Bundles a device's State, a free-text comment and its DeviceSettings into one serializable
 * result. The parameterless constructor leaves all three at their defaults for serializers.
 */
using System;
using Brarovo.Front.Api.V6Preview4.Data.Device.Settings;

namespace Brarovo.Front.Api.V6Preview4.Data.Device.Results
{
	[Serializable]
	public class DeviceInfo
	{
		State state;
		string comment;
		DeviceSettings settings;

		public State State
		{
			get { return state; }
			set { state = value; }
		}

		public string Comment
		{
			get { return comment; }
			set { comment = value; }
		}

		public DeviceSettings Settings
		{
			get { return settings; }
			set { settings = value; }
		}
		
		public DeviceInfo()
		{}
		
		/// <summary>
		/// Stores the three references as given, with no checks, so null comment or settings are
		/// kept.
		/// </summary>
		public DeviceInfo(State state, string comment, DeviceSettings settings)
		{
			this.state = state;
			this.comment = comment;
			this.settings = settings;
		}
	}
}
