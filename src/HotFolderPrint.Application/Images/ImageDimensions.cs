/*
 * Immutable width, height and orientation of an image; the constructor stores them as given
 * without checking the orientation against the sizes.
 */
using HotFolderPrint.Application.Common;

namespace HotFolderPrint.Application.Images;

public sealed class ImageDimensions
{
    public int Width { get; }
    public int Height { get; }
    public ImageOrientation Orientation { get; }

    public ImageDimensions(int width, int height, ImageOrientation orientation)
    {
        Width = width;
        Height = height;
        Orientation = orientation;
    }
}
