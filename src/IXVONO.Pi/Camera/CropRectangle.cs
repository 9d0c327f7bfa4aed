/*
 * Mutable integer rectangle with a top-left X and Y plus Width and Height. ToString prints it as
 * (X, Y, Width, Height).
 */
namespace IXVONO.Pi.Camera
{
    public class CropRectangle
    {
        public CropRectangle()
        {
        }

        public CropRectangle(int x, int y, int w, int h)
        {
            X = x;
            Y = y;
            Width = w;
            Height = h;
        }

        public int X { get; set; }
        public int Y { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }

        public override string ToString()
        {
            return $"({X}, {Y}, {Width}, {Height})";
        }
    }
}
