using System;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace Brarovo.Front.Api.V6Preview4.UI {
	/// <summary>
	/// Расширенные настройки вкладок формы ввода (включение отдельных элементов и кастомизация свойств).
	/// </summary>
	[Serializable]
	public class ExtendedInputDialogSettings : ISerializable {

		/// <summary>
		/// All flags start false and all titles null until they are set or deserialized.
		/// </summary>
		private bool enablePhone;
		private bool enableNumericString;
		private bool enableBarcode;
		private bool enableCardSlider;

		private string tabTitlePhone;
		private string tabTitleNumericString;
		private string tabTitleBarcode;

		/// <summary>
		/// Расширенные настройки вкладок формы ввода.
		/// </summary>
		public ExtendedInputDialogSettings() { }

		/// <summary>
		/// Показывать вкладку для ввода телефона.
		/// </summary>
		public bool EnablePhone { get { return enablePhone; } set { enablePhone = value; } }

		/// <summary>
		/// Показывать вкладку для ввода программбейджа (цифровой строки).
		/// </summary>
		public bool EnableNumericString { get { return enableNumericString; } set { enableNumericString = value; } }

		/// <summary>
		/// Показывать вкладку для считывания карты лояльности по штрих-коду.
		/// </summary>
		public bool EnableBarcode { get { return enableBarcode; } set { enableBarcode = value; } }

		/// <summary>
		/// Показывать вкладку для считывания карты лояльности через кардридер.
		/// </summary>
		public bool EnableCardSlider { get { return enableCardSlider; } set { enableCardSlider = value; } }

		/// <summary>
		/// Кастомизировать название вкладки телефона.
		/// </summary>
		public string TabTitlePhone { get { return tabTitlePhone; } set { tabTitlePhone = value; } }

		/// <summary>
		/// Кастомизировать название вкладки программбейджа (цифровой строки).
		/// </summary>
		public string TabTitleNumericString { get { return tabTitleNumericString; } set { tabTitleNumericString = value; } }

		/// <summary>
		/// Кастомизировать название вкладка карты лояльности по штрих-коду.
		/// </summary>
		public string TabTitleBarcode { get { return tabTitleBarcode; } set { tabTitleBarcode = value; } }

		/// <summary>
		/// Вызывается при десериализации.
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		protected ExtendedInputDialogSettings(SerializationInfo info, StreamingContext context) {

			// The keys read here must match the names written in GetObjectData. Renaming a key on
			// one side breaks reading data written by the other.
			if (info == null) { throw new ArgumentNullException(nameof(info)); }
			// GetValue throws SerializationException when a key is absent, so data lacking any of
			// the seven entries cannot be read.
			EnablePhone = (bool)info.GetValue("EnablePhone", typeof(bool));
			EnableNumericString = (bool)info.GetValue("EnableNumericString", typeof(bool));
			EnableBarcode = (bool)info.GetValue("EnableBarcode", typeof(bool));
			EnableCardSlider = (bool)info.GetValue("EnableCardSlider", typeof(bool));
			// Titles may be null, because GetObjectData stores unset titles as null and the cast
			// keeps them.
			TabTitlePhone = (string)info.GetValue("TabTitlePhone", typeof(string));
			TabTitleNumericString = (string)info.GetValue("TabTitleNumericString", typeof(string));
			TabTitleBarcode = (string)info.GetValue("TabTitleBarcode", typeof(string));
		}

		/// <summary>
		/// Сериализация.
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		[SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
		public virtual void GetObjectData(SerializationInfo info, StreamingContext context) {
			// There is no check on info here, so a null info fails at this first AddValue. An
			// override must keep all seven entries, because the protected constructor reads every
			// one of them.
			info.AddValue("EnablePhone", EnablePhone);
			info.AddValue("EnableNumericString", EnableNumericString);
			info.AddValue("EnableBarcode", EnableBarcode);
			info.AddValue("EnableCardSlider", EnableCardSlider);
			info.AddValue("TabTitlePhone", TabTitlePhone);
			info.AddValue("TabTitleNumericString", TabTitleNumericString);
			info.AddValue("TabTitleBarcode", TabTitleBarcode);
		}

	}
}
