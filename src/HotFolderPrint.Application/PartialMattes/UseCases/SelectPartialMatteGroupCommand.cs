/*
 * MediatR request with no result naming the partial matte group to select.
 */
using MediatR;

namespace HotFolderPrint.Application.PartialMattes.UseCases;

public class SelectPartialMatteGroupCommand(PartialMatteGroup partialMatteGroup) : IRequest
{
    public PartialMatteGroup PartialMatteGroup { get; } = partialMatteGroup;
}
