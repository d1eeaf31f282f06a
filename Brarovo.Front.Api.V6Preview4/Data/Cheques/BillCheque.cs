/*
 * Holds four optional XML fragments placed before and after the header and the footer of a printed
 * bill, and serializes them through ISerializable. Each XElement is not added to SerializationInfo
 * directly but converted by the Serialize extension method and restored by Deserialize. The
 * constructor and GetObjectData use the same four names, so renaming an entry on one side breaks
 * round-tripping.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Xml.Linq;
using Brarovo.Front.Api.V6Preview4.Extensions;


namespace Brarovo.Front.Api.V6Preview4.Data.Cheques
{
	/// <summary>
	/// Данные для печати "Проекта счета"
	/// </summary>
	[Serializable]
    public class BillCheque : ISerializable
	{
		XElement beforeHeader;
		XElement afterHeader;
		XElement beforeFooter;
		XElement afterFooter;

		public BillCheque()
		{
		}

		/// <summary>
		/// Элемент до заголовка чека
		/// </summary>
		public XElement BeforeHeader
		{
			get { return beforeHeader; }
			set { beforeHeader = value; }
		}

		/// <summary>
		/// Элемент после заголовка чека
		/// </summary>
		public XElement AfterHeader
		{
			get { return afterHeader; }
			set { afterHeader = value; }
		}

		/// <summary>
		/// Элемент до подвала чека
		/// </summary>
		public XElement BeforeFooter
		{
			get { return beforeFooter; }
			set { beforeFooter = value; }
		}

		/// <summary>
		/// Элемент после подвала чека
		/// </summary>
		public XElement AfterFooter
		{
			get { return afterFooter; }
			set { afterFooter = value; }
		}

		protected BillCheque(SerializationInfo info, StreamingContext context)
		{
			if (info == null)
				throw new ArgumentNullException("info");

			// Each entry is read back under the name GetObjectData used when writing it. Whatever
			// Deserialize returns is stored as is.
			BeforeHeader = info.Deserialize("BeforeHeader");
			AfterHeader = info.Deserialize("AfterHeader");
			BeforeFooter = info.Deserialize("BeforeFooter");
			AfterFooter = info.Deserialize("AfterFooter");
		}

		[SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// The Serialize extension is called on each property, including properties never
			// assigned, so the result for an empty fragment depends on how that extension handles
			// null.
			info.AddValue("BeforeHeader", BeforeHeader.Serialize());
			info.AddValue("AfterHeader", AfterHeader.Serialize());
			info.AddValue("BeforeFooter", BeforeFooter.Serialize());
			info.AddValue("AfterFooter", AfterFooter.Serialize());
		}
	}
}
