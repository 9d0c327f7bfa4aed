/*
 * Clears the selection of one border group in the repository and then in BorderState.
 */
using HotFolderPrint.Application.Borders;
using HotFolderPrint.Application.Borders.DataAccess;
using HotFolderPrint.Application.Borders.UseCases;
using Microsoft.Extensions.Logging;

namespace HotFolderPrint.Application.Borders.UseCases;

public sealed class UnselectBorderGroupCommandHandler : IRequestHandler<UnselectBorderGroupCommand>
{
    private readonly IBorderRepository _borders;
    private readonly BorderState _state;
    private readonly ILogger<UnselectBorderGroupCommandHandler> _logger;

    public UnselectBorderGroupCommandHandler(IBorderRepository borders, BorderState state, ILogger<UnselectBorderGroupCommandHandler> logger)
    {
        _borders = borders;
        _state = state;
        _logger = logger;
    }

    public async Task Handle(UnselectBorderGroupCommand command, CancellationToken cancellationToken)
    {
        try
        {
            // Storage goes first. If it throws, memory is left as it is and the error is only
            // logged.
            await _borders.UnselectAsync(command.BorderGroup);
            // Only groups with the same Name are touched, and no new list is emitted.
            _state.Unselect(command.BorderGroup);
        }
        catch (Exception ex)
        {
            _logger.LogError($"UnselectBorderGroupCommandHandler::{ex}");
        }
    }
}
