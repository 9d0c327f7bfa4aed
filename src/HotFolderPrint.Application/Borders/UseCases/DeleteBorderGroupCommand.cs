/*
 * Carries the border group to remove from storage, from disk and from the shared BorderState.
 */
using HotFolderPrint.Application.Borders;

namespace HotFolderPrint.Application.Borders.UseCases;

public sealed class DeleteBorderGroupCommand : IRequest
{
    public BorderGroup BorderGroup { get; }
    public DeleteBorderGroupCommand(BorderGroup borderGroup)
    {
        BorderGroup = borderGroup;
    }
}
