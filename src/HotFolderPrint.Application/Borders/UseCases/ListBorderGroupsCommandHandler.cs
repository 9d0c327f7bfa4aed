/*
 * Loads the border groups for the requested size and the template print sizes, then publishes both
 * through BorderState.
 */
using HotFolderPrint.Application.Borders.DataAccess;
using HotFolderPrint.Application.Borders.UseCases;
using HotFolderPrint.Application.Printers.Repositories;
using Microsoft.Extensions.Logging;

namespace HotFolderPrint.Application.Borders.UseCases;

public sealed class ListBorderGroupsCommandHandler : IRequestHandler<ListBorderGroupsCommand>
{
    private readonly IBorderRepository _borders;
    private readonly IPrintersRepository _printers;
    private readonly BorderState _state;
    private readonly ILogger<ListBorderGroupsCommandHandler> _logger;

    public ListBorderGroupsCommandHandler(IBorderRepository borders, IPrintersRepository printers, BorderState state, ILogger<ListBorderGroupsCommandHandler> logger)
    {
        _borders = borders;
        _printers = printers;
        _state = state;
        _logger = logger;
    }

    public async Task Handle(ListBorderGroupsCommand command, CancellationToken cancellationToken)
    {
        try
        {
            // Both reads finish before either Set, so a failure in one leaves BorderState
            // unchanged and is only logged.
            var borderGroups = await _borders.ListGroupsAsync(command.Size);
            // Print sizes are not filtered by command.Size; the full template list is published
            // each time.
            var sizes = _printers.GetTemplatePrintSizes();

            _state.Set(borderGroups);
            _state.Set(sizes);
        }
        catch (Exception ex)
        {
            _logger.LogError($"ListBorderGroupsCommandHandler::{ex}");
        }
    }
}
