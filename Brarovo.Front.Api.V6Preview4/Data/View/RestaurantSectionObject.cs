/*
 * Abstract base that takes integer x, y, z, width and height plus a double angle once at
 * construction and stores them as given; all six are get-only afterwards.
 */
namespace Brarovo.Front.Api.V6Preview4.Data.View
{
  public abstract class RestaurantSectionObject
  {
    protected RestaurantSectionObject(int x, int y, int z, double angle, int width, int height)
    {
      X = x;
      Y = y;
      Z = z;
      Angle = angle;
      Width = width;
      Height = height;
    }

    public int X { get; }

    public int Y { get; }

    public int Z { get; }

    public double Angle { get; }

    public int Width { get; }

    public int Height { get; }
  }
}
