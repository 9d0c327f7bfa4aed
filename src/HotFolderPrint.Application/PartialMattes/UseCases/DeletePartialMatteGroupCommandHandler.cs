/*
 * Deletes a partial matte group in order: its stored record, each of its matte files by local
 * path, then its entry in the shared state, which republishes the list. An exception stops the
 * later steps and is logged without rethrowing, so the request completes normally; for example, a
 * failed file delete leaves the group in the state though its record is gone.
 */
using HotFolderPrint.Application.FileSystem;
using HotFolderPrint.Application.PartialMattes.DataAccess;
using MediatR;
using Microsoft.Extensions.Logging;

namespace HotFolderPrint.Application.PartialMattes.UseCases;

public sealed class DeletePartialMatteGroupCommandHandler(
    IPartialMatteRepository partialMattes,
    IFileSystemRepository files,
    PartialMatteState state,
    ILogger<DeletePartialMatteGroupCommandHandler> logger)
    : IRequestHandler<DeletePartialMatteGroupCommand>
{
    private readonly IPartialMatteRepository _partialMattes = partialMattes;
    private readonly IFileSystemRepository _files = files;
    private readonly PartialMatteState _state = state;
    private readonly ILogger<DeletePartialMatteGroupCommandHandler> _logger = logger;

    public async Task Handle(DeletePartialMatteGroupCommand command, CancellationToken cancellationToken)
    {
        try
        {
            await _partialMattes.DeleteAsync(command.PartialMatteGroup);
            foreach (var partialMatte in command.PartialMatteGroup.PartialMattes)
            {
                _files.DeleteFile(partialMatte.FilePath.LocalPath);
            }
            _state.Remove(command.PartialMatteGroup);
        }
        catch (Exception e)
        {
            _logger.LogError($"DeletePartialMatteGroupCommand::{e}");
        }
    }
}
