/*
 * Deletes a border group from the repository, then each of its border files from disk, then from
 * the shared BorderState, so observers get the shortened list.
 */
using HotFolderPrint.Application.Borders;
using HotFolderPrint.Application.Borders.DataAccess;
using HotFolderPrint.Application.Borders.UseCases;
using HotFolderPrint.Application.FileSystem;
using Microsoft.Extensions.Logging;

namespace HotFolderPrint.Application.Borders.UseCases;

public sealed class DeleteBorderGroupCommandHandler : IRequestHandler<DeleteBorderGroupCommand>
{
    private readonly IBorderRepository _borders;
    private readonly IFileSystemRepository _files;
    private readonly BorderState _state;
    private readonly ILogger<DeleteBorderGroupCommandHandler> _logger;

    public DeleteBorderGroupCommandHandler(
        IBorderRepository borders,
        IFileSystemRepository files,
        BorderState state,
        ILogger<DeleteBorderGroupCommandHandler> logger)
    {
        _borders = borders;
        _files = files;
        _state = state;
        _logger = logger;
    }

    public async Task Handle(DeleteBorderGroupCommand command, CancellationToken cancellationToken)
    {
        try
        {
            // Each step runs only if the one before it succeeded. Any exception is logged and
            // swallowed, so the sender never sees a failure and the later steps are skipped.
            await _borders.DeleteAsync(command.BorderGroup);

            foreach (var border in command.BorderGroup.Borders)
            {
                // The returned bool is not checked, so a false result does not stop the loop.
                _files.DeleteFile(border.FilePath.LocalPath);
            }

            _state.Remove(command.BorderGroup);
        }
        catch (Exception ex)
        {
            _logger.LogError($"DeleteBorderGroupCommandHandler::{ex}");
        }
    }
}
