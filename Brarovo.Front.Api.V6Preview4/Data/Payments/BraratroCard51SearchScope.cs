/*
 * Search scope values are the distinct bits 1, 2, 4, 16 and 32, with Reserved at zero; the bit
 * with value 8 has no member.
 */
using Brarovo.Front.Api.V6Preview4.Attributes.JetBrains;

namespace Brarovo.Front.Api.V6Preview4.Data.Payments
{
  [PublicAPI]
  public enum BraratroCard51SearchScope
  {
    [PublicAPI] Reserved = 0,
    [PublicAPI] Phone = 1 << 0,
    [PublicAPI] CardNumber = 1 << 1,
    [PublicAPI] CardTrack = 1 << 2,
    [PublicAPI] PaymentToken = 1 << 4,
    [PublicAPI] FindFaceId = 1 << 5,
  }
}
