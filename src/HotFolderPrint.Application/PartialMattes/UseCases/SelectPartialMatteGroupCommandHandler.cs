/*
 * Selects a partial matte group: saves the choice through the repository, mirrors it in the shared
 * state, which selects groups with that name and unselects the rest, then sends
 * UpdatePrinterSettingsCommand. Each step runs only after the previous one succeeds; an exception
 * is logged and not rethrown, so a repository failure leaves the state untouched and sends no
 * settings update.
 */
using HotFolderPrint.Application.Printers.UseCases.UpdatePrinterSettings;
using HotFolderPrint.Application.PartialMattes.DataAccess;
using MediatR;
using Microsoft.Extensions.Logging;

namespace HotFolderPrint.Application.PartialMattes.UseCases;

public class SelectPartialMatteGroupCommandHandler(
    IPartialMatteRepository partialMattes,
    PartialMatteState state,
    IMediator mediator,
    ILogger<SelectPartialMatteGroupCommandHandler> logger)
    : IRequestHandler<SelectPartialMatteGroupCommand>
{
    private readonly IPartialMatteRepository _partialMattes = partialMattes;
    private readonly PartialMatteState _state = state;
    private readonly IMediator _mediator = mediator;
    private readonly ILogger<SelectPartialMatteGroupCommandHandler> _logger = logger;

    public async Task Handle(SelectPartialMatteGroupCommand command, CancellationToken cancellationToken)
    {
        try
        {
            await _partialMattes.SelectAsync(command.PartialMatteGroup);
            _state.Select(command.PartialMatteGroup);
            await _mediator.Send(new UpdatePrinterSettingsCommand());
        }
        catch (Exception e)
        {
            _logger.LogError($"SelectPartialMatteGroupCommandHandler::{e}");
        }
    }
}
