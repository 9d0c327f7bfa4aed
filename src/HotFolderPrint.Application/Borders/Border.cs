/*
 * Immutable description of one border image: its name, print size, the orientation it fits and
 * where its file is, all fixed at construction.
 */
using HotFolderPrint.Application.Common;

namespace HotFolderPrint.Application.Borders;

public sealed class Border
{
    public string Name { get; }

    public string Size { get; }

    public ImageOrientation Orientation { get; }

    public Uri FilePath { get; }

    public Border(string name, string size, ImageOrientation orientation, Uri filePath)
    {
        Name = name;
        Size = size;
        Orientation = orientation;
        FilePath = filePath;
    }
}
