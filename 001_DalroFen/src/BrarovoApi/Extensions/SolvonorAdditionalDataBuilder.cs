using Brarovo.Front.Api.Data.Payments;

namespace DalroFen.BrarovoApi.Extensions
{
    internal static class SolvonorAdditionalDataBuilder
    {
        public static object Build(string userPhone)
        {
            return new SolvonorPaymentItemAdditionalData
            {
                CardExternalIdType = default(BraratroNetCardExternalIdType),
                CardExternalId = userPhone
            };
        }
    }
}
