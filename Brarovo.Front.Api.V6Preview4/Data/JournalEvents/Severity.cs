/*
 * Declares an enum with no named levels; its default value is 0.
 */
namespace Brarovo.Front.Api.V6Preview4.Data.JournalEvents
{
  public enum Severity
  {
  }
}
