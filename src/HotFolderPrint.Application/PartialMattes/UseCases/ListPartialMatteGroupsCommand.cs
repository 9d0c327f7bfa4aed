/*
 * MediatR request with no result that loads partial matte groups for one size.
 */
using MediatR;

namespace HotFolderPrint.Application.PartialMattes.UseCases;

public sealed class ListPartialMatteGroupsCommand : IRequest
{
    public string Size { get; }

    public ListPartialMatteGroupsCommand(string size)
    {
        Size = size;
    }
}
