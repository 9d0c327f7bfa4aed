/*
 * Carries the border group to mark as selected in storage and in BorderState.
 */
using HotFolderPrint.Application.Borders;

namespace HotFolderPrint.Application.Borders.UseCases;

public class SelectBorderGroupCommand : IRequest
{
    public BorderGroup BorderGroup { get; }
    public SelectBorderGroupCommand(BorderGroup borderGroup)
    {
        BorderGroup = borderGroup;
    }
}
