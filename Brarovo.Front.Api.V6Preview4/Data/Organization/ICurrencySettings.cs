/*
 * Serializable currency settings: .NET number format info, a minimum denomination amount, and a
 * flag for showing the fractional part.
 */
using System.Globalization;
using System.Runtime.Serialization;

namespace Brarovo.Front.Api.V6Preview4.Data.Organization
{
  public interface ICurrencySettings : ISerializable
  {
    NumberFormatInfo FormatInfo { get; }

    decimal MinimumDenomination { get; }

    bool ShowFractionalPart { get; }
  }
}
