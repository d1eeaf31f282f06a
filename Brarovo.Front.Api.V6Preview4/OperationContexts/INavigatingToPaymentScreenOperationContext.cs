/*
 * Declares one read-write ChequeAdditionalInfo property on the operation context.
 */
using Brarovo.Front.Api.V6Preview4.Data.Payments;

namespace Brarovo.Front.Api.V6Preview4.OperationContexts
{
  public interface INavigatingToPaymentScreenOperationContext
  {
    ChequeAdditionalInfo ChequeAdditionalInfo { get; set; }
  }
}
