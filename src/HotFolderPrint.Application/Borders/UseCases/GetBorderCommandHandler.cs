/*
 * Returns the local path of the selected group's border in the requested orientation. It returns
 * null when no group for the size is selected, or when that group has no border in that
 * orientation, for example a Square-only group asked for Portrait.
 */
namespace HotFolderPrint.Application.Borders.UseCases;

internal class GetBorderCommandHandler : IRequestHandler<GetBorderCommand, string>
{
    private readonly IBorderRepository _borderRepository;

    public GetBorderCommandHandler(IBorderRepository borderRepository)
    {
        _borderRepository = borderRepository;
    }

    public async Task<string> Handle(GetBorderCommand request, CancellationToken cancellationToken)
    {
        var borderGroup = (await _borderRepository.ListGroupsAsync(request.Size)).FirstOrDefault(x => x.Selected == true);
        if (borderGroup != null)
        {
            var borderSizeOrientation = borderGroup.Borders.FirstOrDefault(x => x.Orientation == request.Orientation);
            if (borderSizeOrientation != null)
            {
                return borderSizeOrientation.FilePath.LocalPath;
            }
        }

        return null;
    }
}
