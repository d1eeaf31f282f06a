/*
 * Declares a class with no members beyond the implicit parameterless constructor.
 */
namespace Brarovo.Front.Api.V6Preview4.Data.Print
{
  public class Document
  {
  }
}
