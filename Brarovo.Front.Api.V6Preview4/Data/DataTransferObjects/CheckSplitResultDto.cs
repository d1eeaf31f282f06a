/*
 * Carries two settable values, a split-required result and a point of sale; neither gets a value
 * here beyond its type's default.
 */
using Brarovo.Front.Api.V6Preview4.Data.Orders;
using Brarovo.Front.Api.V6Preview4.Data.Organization;

namespace Brarovo.Front.Api.V6Preview4.Data.DataTransferObjects
{
  public class CheckSplitResultDto
  {
    public CheckSplitRequiredResult CheckSplitRequiredResult { get; set; }

    public IPointOfSale PointOfSale { get; set; }
  }
}
