/*
 * Requests loading the border groups for one print size into BorderState.
 */
namespace HotFolderPrint.Application.Borders.UseCases;

public sealed class ListBorderGroupsCommand : IRequest
{
    public string Size { get; }
    public ListBorderGroupsCommand(string size)
    {
        Size = size;
    }
}
