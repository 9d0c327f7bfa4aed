/*
 * Copies uploaded border images into the local Borders directory and stores them as a new,
 * unselected border group. The command needs either a Landscape and Portrait pair or a single
 * Square file. Each copy gets a fresh GUID file name with no extension. The group is saved only
 * after all copies finish.
 */
using HotFolderPrint.Application.Borders.UseCases;
using HotFolderPrint.Application.FileSystem;
using HotFolderPrint.Application.Printers;

namespace HotFolderPrint.Application.Borders.UseCases;

public sealed class AddBorderGroupCommandHandler : IRequestHandler<AddBorderGroupCommand>
{
    private readonly IBorderRepository _borders;
    private readonly IFileSystemRepository _system;

    public AddBorderGroupCommandHandler(
        IBorderRepository borders,
        IFileSystemRepository system)
    {
        _borders = borders;
        _system = system;
    }
    public async Task Handle(AddBorderGroupCommand command, CancellationToken cancellationToken)
    {
        var borders = new List<Border>();

        // The pair wins: if both are set, Square is ignored. With only one of the pair and no
        // Square, the throw below runs.
        if (command.Landscape != null && command.Portrait != null)
        {
            var borderLandscape = new Border(command.Name, command.Size, Common.ImageOrientation.Landscape, new Uri(Path.Combine(_system.GetLocalDirectory("Borders"), Guid.NewGuid().ToString())));
            var borderPortrait = new Border(command.Name, command.Size, Common.ImageOrientation.Portrait, new Uri(Path.Combine(_system.GetLocalDirectory("Borders"), Guid.NewGuid().ToString())));
            borders.Add(borderLandscape);
            borders.Add(borderPortrait);

            File.Copy(command.Landscape.LocalPath, borderLandscape.FilePath.LocalPath);
            File.Copy(command.Portrait.LocalPath, borderPortrait.FilePath.LocalPath);
        }
        else if (command.Square != null)
        {
            var border = new Border(command.Name, command.Size, Common.ImageOrientation.Square, new Uri(Path.Combine(_system.GetLocalDirectory("Borders"), Guid.NewGuid().ToString())));
            borders.Add(border);

            File.Copy(command.Square.LocalPath, border.FilePath.LocalPath);
        }
        else
        {
            // Unlike the other border handlers this one has no catch, so the exception reaches the
            // sender.
            throw new Exception("('Landscape' and 'Portrait') or 'Square' file(s) are required");
        }

        // BorderState is not updated here, so observers see the new group only after the groups
        // are listed again.
        var borderGroup = new BorderGroup(command.Name, command.Size, false, borders);

        await _borders.AddAsync(borderGroup);
    }
}
