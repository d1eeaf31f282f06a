using System;
using System.Runtime.Serialization;
using System.Security.Permissions;
using Brarovo.Front.Api.V6Preview4.Attributes.JetBrains;

namespace Brarovo.Front.Api.V6Preview4.Data.Brd
{
	/// <summary>
	/// Шаблоны для отправки информации о доставке.
	/// </summary>
	[Serializable]
	public class DeliverySmsNotificationTemplates : ISerializable
	{
		/// <summary>
		/// Every template is optional. A null template is written by AddValue and read back as null
		/// without error.
		/// </summary>
		string sumChange;
		string changeToUnconfirmedStatus;
		string changeToNewStatus;
		string changeToCookingStartedStatus;
		string changeToCookingCompletedStatus;
		string changeToWaitingStatus;
		string changeToOnWayStatus;
		string changeToDeliveredStatus;
		string changeToClosedStatus;
		string changeToCancelledStatus;

		public DeliverySmsNotificationTemplates()
		{
		}

		/// <summary>
		/// Шаблон для изменения суммы.
		/// </summary>
		[CanBeNull]
		public string SumChange
		{
			get { return sumChange; }
			set { sumChange = value; }
		}

		/// <summary>
		/// Шаблон для смены статуса на "Не подтвержден".
		/// </summary>
		[CanBeNull]
		public string ChangeToUnconfirmedStatus
		{
			get { return changeToUnconfirmedStatus; }
			set { changeToUnconfirmedStatus = value; }
		}

		/// <summary>
		/// Шаблон для смены статуса на "Новый".
		/// </summary>
		[CanBeNull]
		public string ChangeToNewStatus
		{
			get { return changeToNewStatus; }
			set { changeToNewStatus = value; }
		}

		/// <summary>
		/// Шаблон для смены статуса на "Начато приготовление".
		/// </summary>
		[CanBeNull]
		public string ChangeToCookingStartedStatus
		{
			get { return changeToCookingStartedStatus; }
			set { changeToCookingStartedStatus = value; }
		}

		/// <summary>
		/// Шаблон для смены статуса на "Приготовлен".
		/// </summary>
		[CanBeNull]
		public string ChangeToCookingCompletedStatus
		{
			get { return changeToCookingCompletedStatus; }
			set { changeToCookingCompletedStatus = value; }
		}

		/// <summary>
		/// Шаблон для смены статуса на "Ожидание" (Ждет доставки).
		/// </summary>
		[CanBeNull]
		public string ChangeToWaitingStatus
		{
			get { return changeToWaitingStatus; }
			set { changeToWaitingStatus = value; }
		}

		/// <summary>
		/// Шаблон для смены статуса на "В пути".
		/// </summary>
		[CanBeNull]
		public string ChangeToOnWayStatus
		{
			get { return changeToOnWayStatus; }
			set { changeToOnWayStatus = value; }
		}

		/// <summary>
		/// Шаблон для смены статуса на "Доставлен".
		/// </summary>
		[CanBeNull]
		public string ChangeToDeliveredStatus
		{
			get { return changeToDeliveredStatus; }
			set { changeToDeliveredStatus = value; }
		}

		/// <summary>
		/// Шаблон для смены статуса на "Закрыт".
		/// </summary>
		[CanBeNull]
		public string ChangeToClosedStatus
		{
			get { return changeToClosedStatus; }
			set { changeToClosedStatus = value; }
		}

		/// <summary>
		/// Шаблон для смены статуса на "Отменен".
		/// </summary>
		[CanBeNull]
		public string ChangeToCancelledStatus
		{
			get { return changeToCancelledStatus; }
			set { changeToCancelledStatus = value; }
		}

		/// <summary>
		/// Reads the ten keys written by GetObjectData. Lookup is by name, so the order of these
		/// lines does not matter, but every name must match exactly. A key absent from older data
		/// makes GetValue throw SerializationException instead of leaving the template null.
		/// </summary>
		protected DeliverySmsNotificationTemplates(SerializationInfo info, StreamingContext context)
		{
			// Checked before any read, so a null info reports the argument name.
			if (info == null)
				throw new ArgumentNullException("info");

			// The string cast accepts a stored null, so an unset template survives the round trip
			// as null.
			SumChange                      = (string)info.GetValue("SumChange", typeof(string));
			ChangeToUnconfirmedStatus      = (string)info.GetValue("ChangeToUnconfirmedStatus", typeof(string));
			ChangeToNewStatus              = (string)info.GetValue("ChangeToNewStatus", typeof(string));
			ChangeToCookingStartedStatus   = (string)info.GetValue("ChangeToCookingStartedStatus", typeof(string));
			ChangeToCookingCompletedStatus = (string)info.GetValue("ChangeToCookingCompletedStatus", typeof(string));
			ChangeToWaitingStatus          = (string)info.GetValue("ChangeToWaitingStatus", typeof(string));
			ChangeToOnWayStatus            = (string)info.GetValue("ChangeToOnWayStatus", typeof(string));
			ChangeToDeliveredStatus        = (string)info.GetValue("ChangeToDeliveredStatus", typeof(string));
			ChangeToClosedStatus           = (string)info.GetValue("ChangeToClosedStatus", typeof(string));
			ChangeToCancelledStatus        = (string)info.GetValue("ChangeToCancelledStatus", typeof(string));
		}

		/// <summary>
		/// Writes one entry per template, including null ones, so the constructor always finds all
		/// ten keys. A template added to the class needs a matching AddValue here and a GetValue in
		/// the constructor, or its value is silently dropped on the round trip.
		/// </summary>
		[SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("SumChange", SumChange);
			info.AddValue("ChangeToUnconfirmedStatus", ChangeToUnconfirmedStatus);
			info.AddValue("ChangeToNewStatus", ChangeToNewStatus);
			info.AddValue("ChangeToCookingStartedStatus", ChangeToCookingStartedStatus);
			info.AddValue("ChangeToCookingCompletedStatus", ChangeToCookingCompletedStatus);
			info.AddValue("ChangeToWaitingStatus", ChangeToWaitingStatus);
			info.AddValue("ChangeToOnWayStatus", ChangeToOnWayStatus);
			info.AddValue("ChangeToDeliveredStatus", ChangeToDeliveredStatus);
			info.AddValue("ChangeToClosedStatus", ChangeToClosedStatus);
			info.AddValue("ChangeToCancelledStatus", ChangeToCancelledStatus);
		}
	}
}
