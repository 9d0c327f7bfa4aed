/*
 * MediatR request with no result naming the partial matte group to unselect.
 */
using MediatR;

namespace HotFolderPrint.Application.PartialMattes.UseCases;

public sealed class UnselectPartialMatteGroupCommand(PartialMatteGroup partialMatteGroup) : IRequest
{
    public PartialMatteGroup PartialMatteGroup { get; } = partialMatteGroup;
}
