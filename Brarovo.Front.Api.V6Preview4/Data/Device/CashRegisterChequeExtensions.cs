using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Brarovo.Front.Api.V6Preview4.Data.Device
{
	/// <summary>
	/// Расширение для кассы, опциональные возможности для печати.
	/// </summary>
	[Serializable]
	public sealed class CashRegisterChequeExtensions
	{
		/// <summary>
		/// Serialized by default field serialization, not ISerializable, so these field names are
		/// the stored form.
		/// </summary>
		readonly IList<XElement> beforeCheque = new List<XElement>();
		readonly IList<XElement> afterCheque = new List<XElement>();
		readonly Guid? pastOrderId;
		readonly int? pastOrderNumber;
		
		/// <summary>
		/// Both sequences are copied into lists owned by this object, so later changes to the
		/// caller's collections do not show here. The XElement instances themselves are shared, not
		/// cloned. A null sequence makes foreach throw NullReferenceException.
		/// </summary>
		public CashRegisterChequeExtensions(IEnumerable<XElement> beforeCheque, IEnumerable<XElement> afterCheque, Guid? pastOrderId, int? pastOrderNumber)
		{
			foreach (var element in beforeCheque)
				this.beforeCheque.Add(element);

			foreach (var element in afterCheque)
				this.afterCheque.Add(element);

			this.pastOrderId = pastOrderId;
			this.pastOrderNumber = pastOrderNumber;
		}

		/// <summary>
		/// Элементы, печатаемые перед основным содержимым чека.
		/// </summary>
		public IList<XElement> BeforeCheque
		{
			get { return beforeCheque; }
		}

		/// <summary>
		/// Элементы, печатаемые после основного содержимого чека.
		/// </summary>
		public IList<XElement> AfterCheque
		{
			get { return afterCheque; }
		}

		/// <summary>
		/// Идентификатор заказа, к которому привязывается печать чека.
		/// </summary>
		public Guid? PastOrderId
		{
			get { return pastOrderId; }
		}

		/// <summary>
		/// Номер псевдо-заказа, к которому привязывается печать чека.
		/// </summary>
		public int? PastOrderNumber
		{
			get { return pastOrderNumber; }
		}
	}
}
