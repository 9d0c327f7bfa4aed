/*
 * MediatR request with no result asking to add a border group of a given name and size; the
 * landscape, portrait and square file locations are each optional and default to null.
 */
using MediatR;

namespace HotFolderPrint.Application.Borders.UseCases;

public sealed class AddBorderGroupCommand : IRequest
{
    public string Name { get; }
    public string Size { get; }
    public Uri Landscape { get; }
    public Uri Portrait { get; }
    public Uri Square { get; }

    public AddBorderGroupCommand(string name, string size, Uri landscape = null, Uri portrait = null, Uri square = null)
    {
        Name = name;
        Size = size;
        Landscape = landscape;
        Portrait = portrait;
        Square = square;
    }
}
