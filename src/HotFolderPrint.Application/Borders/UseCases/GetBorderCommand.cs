/*
 * Asks for the file path of the selected border for one print size and orientation.
 */
using HotFolderPrint.Application.Common;

namespace HotFolderPrint.Application.Borders.UseCases;

internal class GetBorderCommand : IRequest<string>
{
    public string Size { get; }
    public ImageOrientation Orientation { get; }
    public GetBorderCommand(string size, ImageOrientation orientation)
    {
        Size = size;
        Orientation = orientation;
    }
}
