/*
 * Loads the partial matte groups for the requested size and the template print sizes, then
 * publishes both through the shared state, groups first.
 */
using HotFolderPrint.Application.Printers;
using HotFolderPrint.Application.Printers.Repositories;
using HotFolderPrint.Application.PartialMattes.DataAccess;
using MediatR;
using Microsoft.Extensions.Logging;

namespace HotFolderPrint.Application.PartialMattes.UseCases;

public sealed class ListPartialMatteGroupsCommandHandler(
    IPartialMatteRepository partialMattes,
    IPrintersRepository printers,
    PartialMatteState state,
    ILogger<ListPartialMatteGroupsCommandHandler> logger)
    : IRequestHandler<ListPartialMatteGroupsCommand>
{
    private readonly IPartialMatteRepository _partialMattes = partialMattes;
    private readonly IPrintersRepository _printers = printers;
    private readonly PartialMatteState _state = state;
    private readonly ILogger<ListPartialMatteGroupsCommandHandler> _logger = logger;

    public async Task Handle(ListPartialMatteGroupsCommand command, CancellationToken cancellationToken)
    {
        try
        {
            List<PartialMatteGroup> partialMatteGroups = await _partialMattes.ListGroupsAsync(command.Size);
            // Print sizes are not filtered by the requested size.
            List<PrintSize> printSizes = _printers.GetTemplatePrintSizes();
            // Both loads finish before either Set, so a failure in either load publishes nothing;
            // exceptions are logged and not rethrown.
            _state.Set(partialMatteGroups);
            _state.Set(printSizes);
        }
        catch (Exception e)
        {
            _logger.LogError($"ListPartialMatteGroupsCommandHandler::{e}");
        }
    }
}
