/*
 * MediatR request with no result naming the partial matte group to delete.
 */
using MediatR;

namespace HotFolderPrint.Application.PartialMattes.UseCases;

public sealed class DeletePartialMatteGroupCommand(PartialMatteGroup partialMatteGroup) : IRequest
{
    public PartialMatteGroup PartialMatteGroup { get; } = partialMatteGroup;
}
