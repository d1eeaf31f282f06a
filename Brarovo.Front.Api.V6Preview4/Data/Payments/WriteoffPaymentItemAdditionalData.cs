/*
 * Holds a write-off reason and an optional share ratio for a payment item, with value equality on
 * both. Hash codes follow the same two values, so equal instances hash alike.
 */
using System;

using Brarovo.Front.Api.V6Preview4.Attributes.JetBrains;


namespace Brarovo.Front.Api.V6Preview4.Data.Payments {
    /// <summary>Дополнительные данные для Платежа Записанного На Чаевые.</summary>
    [Serializable]
    public sealed class WriteoffPaymentItemAdditionalData : IEquatable<WriteoffPaymentItemAdditionalData>, IPaymentItemAdditionalData {
        /// <summary>Причина списания. Обязательно для списания на чаевые.</summary>
        [CanBeNull]
        public string Reason { get; set; }

        /// <summary>Доля начисления сотруднику. Актуально только при начислении чаевых.</summary>
        [CanBeNull]
        public int? Ratio { get; set; }

        #region Equality members
        public bool Equals(WriteoffPaymentItemAdditionalData other) {
            if (other == null) {
                return false;
            }

            if (ReferenceEquals(this, other)) {
                return true;
            }

            // String == compares contents. Nullable int == treats null as equal only to null, so
            // Ratio null and Ratio 0 are not equal.
            return (Reason == other.Reason) && Ratio == other.Ratio;
        }

        public override bool Equals(object obj) {
            if (obj == null) {
                return false;
            }

            if (ReferenceEquals(this, obj)) {
                return true;
            }

            return obj is WriteoffPaymentItemAdditionalData && Equals((WriteoffPaymentItemAdditionalData)obj);
        }

        public override int GetHashCode() {
            unchecked {
                // A null Reason hashes as an empty string would. Null and "" may collide in hash
                // while Equals still keeps them apart.
                var reasonHashCode = Reason == null ? string.Empty.GetHashCode() : Reason.GetHashCode();
                // A missing Ratio adds 0, the same as Ratio 0.
                return (reasonHashCode * 397) ^ (Ratio.HasValue ? Ratio.GetHashCode() : 0);
            }
        }
        #endregion
    }
}
