/*
 * Carries a delivery address as eleven values, two Guid identifiers and nine strings, and takes
 * part in custom binary serialization through ISerializable. The protected constructor reads each
 * value by name from SerializationInfo, and GetObjectData writes the same names, so the two lists
 * must stay in step. A name added to one side only makes reading fail or drops the value. The
 * properties only read and write their backing fields and do no validation, so null or empty
 * strings pass through unchanged.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace Brarovo.Front.Api.V6Preview4.Data.Brd
{
	/// <summary>
	/// Адрес.
	/// </summary>
	[Serializable]
	public class AddressDto : ISerializable
	{
		Guid regionId;
		Guid streetId;
		string house;
		string building;
		string flat;
		string entrance;
		string floor;
		string doorphone;
		string index;
		string externalCartographyId;
		string additionalInfo;

		public AddressDto()
		{
		}

		/// <summary>
		/// ID региона.
		/// </summary>
		public Guid RegionId
		{
			get { return regionId; }
			set { regionId = value; }
		}

		/// <summary>
		/// ID улицы.
		/// </summary>
		public Guid StreetId
		{
			get { return streetId; }
			set { streetId = value; }
		}

		/// <summary>
		/// Номер дома.
		/// </summary>
		public string House
		{
			get { return house; }
			set { house = value; }
		}

		/// <summary>
		/// Корпус дома.
		/// </summary>
		public string Building
		{
			get { return building; }
			set { building = value; }
		}

		/// <summary>
		/// Номер квартиры.
		/// </summary>
		public string Flat
		{
			get { return flat; }
			set { flat = value; }
		}

		/// <summary>
		/// Подъезд.
		/// </summary>
		public string Entrance
		{
			get { return entrance; }
			set { entrance = value; }
		}

		/// <summary>
		/// Этаж.
		/// </summary>
		public string Floor
		{
			get { return floor; }
			set { floor = value; }
		}

		/// <summary>
		/// Код двери на подъезде.
		/// </summary>
		public string Doorphone
		{
			get { return doorphone; }
			set { doorphone = value; }
		}

		/// <summary>
		/// Индексы.
		/// </summary>
		public string Index
		{
			get { return index; }
			set { index = value; }
		}

		/// <summary>
		/// ID внешней картографии.
		/// </summary>
		public string ExternalCartographyId
		{
			get { return externalCartographyId; }
			set { externalCartographyId = value; }
		}

		/// <summary>
		/// Дополнительная информация по адресу.
		/// </summary>
		public string AdditionalInfo
		{
			get { return additionalInfo; }
			set { additionalInfo = value; }
		}

		/// <summary>
		/// The formatter calls this during deserialization. It throws ArgumentNullException when
		/// info is null. SerializationInfo.GetValue throws SerializationException when a name is
		/// absent, so data lacking any of these eleven entries cannot be read back.
		/// </summary>
		protected AddressDto(SerializationInfo info, StreamingContext context)
		{
			if (info == null)
				throw new ArgumentNullException("info");

			// The Guid entries are unboxed with a cast, so they must have been stored as Guid
			// values. The string entries may come back as null.
			RegionId               = (Guid)info.GetValue("RegionId", typeof(Guid));
			StreetId               = (Guid)info.GetValue("StreetId", typeof(Guid));
			House                  = (string)info.GetValue("House", typeof(string));
			Building               = (string)info.GetValue("Building", typeof(string));
			Flat                   = (string)info.GetValue("Flat", typeof(string));
			Entrance               = (string)info.GetValue("Entrance", typeof(string));
			Floor                  = (string)info.GetValue("Floor", typeof(string));
			Doorphone              = (string)info.GetValue("Doorphone", typeof(string));
			Index                  = (string)info.GetValue("Index", typeof(string));
			ExternalCartographyId  = (string)info.GetValue("ExternalCartographyId", typeof(string));
			AdditionalInfo         = (string)info.GetValue("AdditionalInfo", typeof(string));
		}

		/// <summary>
		/// Under code access security, LinkDemand requires immediate callers to hold the
		/// serialization formatter permission. Each value is written under the exact name the
		/// protected constructor reads, and null strings are stored as null.
		/// </summary>
		[SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("RegionId", RegionId);
			info.AddValue("StreetId", StreetId);
			info.AddValue("House", House);
			info.AddValue("Building", Building);
			info.AddValue("Flat", Flat);
			info.AddValue("Entrance", Entrance);
			info.AddValue("Floor", Floor);
			info.AddValue("Doorphone", Doorphone);
			info.AddValue("Index", Index);
			info.AddValue("ExternalCartographyId", ExternalCartographyId);
			info.AddValue("AdditionalInfo", AdditionalInfo);
		}
	}
}
