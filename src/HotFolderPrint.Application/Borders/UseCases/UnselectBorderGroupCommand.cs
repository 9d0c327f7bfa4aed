/*
 * Carries the border group to unselect in storage and in BorderState.
 */
using HotFolderPrint.Application.Borders;

namespace HotFolderPrint.Application.Borders.UseCases;

public sealed class UnselectBorderGroupCommand : IRequest
{
    public BorderGroup BorderGroup { get; }
    public UnselectBorderGroupCommand(BorderGroup borderGroup)
    {
        BorderGroup = borderGroup;
    }
}
