/*
 * Unselects a partial matte group: saves the change through the repository, unselects groups with
 * the same name in the shared state without touching the others, then sends
 * UpdatePrinterSettingsCommand. Each step runs only after the previous one succeeds; an exception
 * is logged and swallowed, so the request still completes normally.
 */
using HotFolderPrint.Application.Printers.UseCases.UpdatePrinterSettings;
using HotFolderPrint.Application.PartialMattes.DataAccess;
using MediatR;
using Microsoft.Extensions.Logging;

namespace HotFolderPrint.Application.PartialMattes.UseCases;

public sealed class UnselectPartialMatteGroupCommandHandler(
    IPartialMatteRepository partialMattes,
    PartialMatteState state,
    IMediator mediator,
    ILogger<UnselectPartialMatteGroupCommandHandler> logger)
    : IRequestHandler<UnselectPartialMatteGroupCommand>
{
    private readonly IPartialMatteRepository _partialMattes = partialMattes;
    private readonly PartialMatteState _state = state;
    private readonly IMediator _mediator = mediator;
    private readonly ILogger<UnselectPartialMatteGroupCommandHandler> _logger = logger;

    public async Task Handle(UnselectPartialMatteGroupCommand command, CancellationToken cancellationToken)
    {
        try
        {
            await _partialMattes.UnselectAsync(command.PartialMatteGroup);
            _state.Unselect(command.PartialMatteGroup);
            await _mediator.Send(new UpdatePrinterSettingsCommand());
        }
        catch (Exception e)
        {
            _logger.LogError($"UnselectPartialMatteGroupCommandHandler::{e}");
        }
    }
}
