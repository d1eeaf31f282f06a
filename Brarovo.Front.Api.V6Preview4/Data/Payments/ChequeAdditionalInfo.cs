using System;

using Brarovo.Front.Api.V6Preview4.Attributes.JetBrains;


namespace Brarovo.Front.Api.V6Preview4.Data.Payments {
    /// <summary>Сведения для печати чека.</summary>
    [Serializable]
    public sealed class ChequeAdditionalInfo {
        /// <summary>Признак печати фискального чека</summary>
        public bool NeedReceipt { get; set; }

        /// <summary>Телефон покупателя</summary>
        [CanBeNull]
        public string Phone { get; set; }

        /// <summary>Email покупателя</summary>
        [CanBeNull]
        public string Email { get; set; }

        /// <summary>Место расчетов</summary>
        [CanBeNull]
        public string SettlementPlace { get; set; }
    }
}
