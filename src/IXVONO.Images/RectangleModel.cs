/*
 * A mutable rectangle with a position X, Y and a size, used as the Crop region; the parameterless
 * constructor leaves all four values at zero.
 */
namespace IXVONO.Images
{
    public class RectangleModel
    {
        public int X { get; set; }

        public int Y { get; set; }

        public int Width { get; set; }

        public int Height { get; set; }

        public RectangleModel()
        {

        }

        public RectangleModel(int x, int y, int width, int height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }
    }
}
