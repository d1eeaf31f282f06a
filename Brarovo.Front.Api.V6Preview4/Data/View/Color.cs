/*
 * Declares a struct with no fields, so every value is its default and all compare equal.
 */
namespace Brarovo.Front.Api.V6Preview4.Data.View
{
  public struct Color
  {
  }
}
