/*
 * Holds the card details and discount sum attached to a payment item, and gives them value
 * equality. Two instances are equal when all four properties match, and the hash code mixes the
 * same four properties so equal instances hash alike. The object overload checks the type, then
 * hands off to the typed Equals.
 */
using System;

using Brarovo.Front.Api.V6Preview4.Attributes.JetBrains;


namespace Brarovo.Front.Api.V6Preview4.Data.Payments {
    /// <summary>Дополнительные данные для платежа через “braratroNet”.</summary>
    [Serializable]
    [PublicAPI]
    public sealed class BraratroNetPaymentItemAdditionalData : IEquatable<BraratroNetPaymentItemAdditionalData>, IPaymentItemAdditionalData {
        /// <summary>Номер карты, считанный со штрихкода, или ее ШК.</summary>
        [PublicAPI, CanBeNull]
        public string CardNumberOrBarcode { get; set; }

        /// <summary>Тип внешнего идентификатора карты.</summary>
        [PublicAPI]
        public BraratroNetCardExternalIdType CardExternalIdType { get; set; }

        /// <summary>Внешний идентификатор карты (если расчет происходит по бонусной карте).</summary>
        [PublicAPI, NotNull]
        public string CardExternalId { get; set; }

        /// <summary>Сумма скидки, осуществляемой через “braratroNet”.</summary>
        [PublicAPI]
        public decimal DiscountSum { get; set; }

        #region Equality members
        public bool Equals(BraratroNetPaymentItemAdditionalData other) {
            if (other == null) {
                return false;
            }

            if (ReferenceEquals(this, other)) {
                return true;
            }

            // The static string.Equals treats two null card numbers as equal. Decimal == compares
            // by value, so 5.0m and 5.00m match, and decimal hash codes agree for such pairs.
            return CardExternalIdType == other.CardExternalIdType && string.Equals(CardNumberOrBarcode, other.CardNumberOrBarcode)
                                                                  && string.Equals(CardExternalId, other.CardExternalId) && DiscountSum == other.DiscountSum;
        }

        public override bool Equals(object obj) {
            if (obj == null) {
                return false;
            }

            if (ReferenceEquals(this, obj)) {
                return true;
            }

            // The class is sealed, so this type test accepts only this exact type before the cast.
            return obj is BraratroNetPaymentItemAdditionalData && Equals((BraratroNetPaymentItemAdditionalData)obj);
        }

        public override int GetHashCode() {
            // Unchecked lets the multiply-and-XOR steps wrap on overflow instead of throwing.
            unchecked {
                // A null card number or barcode adds 0 to the hash, in line with string.Equals
                // treating two nulls as equal.
                int hashCode = CardNumberOrBarcode != null ? CardNumberOrBarcode.GetHashCode() : 0;
                hashCode = (hashCode * 397) ^ CardExternalIdType.GetHashCode();
                hashCode = (hashCode * 397) ^ CardExternalId.GetHashCode();
                hashCode = (hashCode * 397) ^ DiscountSum.GetHashCode();
                return hashCode;
            }
        }
        #endregion
    }
}
