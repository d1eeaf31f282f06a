/*
 * Builds payment additional data whose card external ID is the given user phone, with the card ID
 * type left at its enum default value.
 */
using Brarovo.Front.Api.V6Preview4.Data.Payments;

namespace DalroFen.BrarovoApi.Extensions
{
    internal static class SolvonorAdditionalDataBuilder
    {
        public static object Build(string userPhone)
        {
            return new BraratroNetPaymentItemAdditionalData
            {
                CardExternalIdType = default(BraratroNetCardExternalIdType),
                CardExternalId = userPhone
            };
        }
    }
}
