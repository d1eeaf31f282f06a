/*
 * Declares a public class with no members; instances hold no data.
 */
namespace Brarovo.Front.Api.V6Preview4.Data.Device.Tasks
{
  public class CorrectionTask
  {
  }
}
