/*
 * Declares a class that carries no data and defines no behaviour.
 */
namespace Brarovo.Front.Api.V6Preview4.Data.Device.Results
{
  public class ScaleWeightResult
  {
  }
}
