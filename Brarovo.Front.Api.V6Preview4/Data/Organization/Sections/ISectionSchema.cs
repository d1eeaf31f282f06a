/*
 * Serializable section layout entity with an integer width and height and separate read-only lists
 * of mark, image, table, rectangle and ellipse elements, each typed from the view data classes.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Brarovo.Front.Api.V6Preview4.Data.Common;
using Brarovo.Front.Api.V6Preview4.Data.View;

namespace Brarovo.Front.Api.V6Preview4.Data.Organization.Sections
{
  public interface ISectionSchema : ISerializable, IEntity
  {
    int Width { get; }

    int Height { get; }

    IReadOnlyList<RestaurantSectionMark> MarkElements { get; }

    IReadOnlyList<RestaurantSectionImage> ImageElements { get; }

    IReadOnlyList<RestaurantSectionTable> TableElements { get; }

    IReadOnlyList<RestaurantSectionRectangle> RectangleElements { get; }

    IReadOnlyList<RestaurantSectionEllipse> EllipseElements { get; }
  }
}
