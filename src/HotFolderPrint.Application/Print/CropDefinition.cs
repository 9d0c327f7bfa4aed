/*
 * Immutable width and height pair, set once by the constructor without range checks.
 */
namespace HotFolderPrint.Application.Print
{
    public sealed class CropDefinition
    {
        public int Width { get; }
        public int Height { get; }

        public CropDefinition(int width, int height)
        {
            Width = width;
            Height = height;
        }
    }
}
