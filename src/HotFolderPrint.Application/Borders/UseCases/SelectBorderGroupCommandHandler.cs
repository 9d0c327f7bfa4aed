/*
 * Marks a border group as selected in the repository and then in the shared BorderState.
 */
using HotFolderPrint.Application.Borders;
using HotFolderPrint.Application.Borders.DataAccess;
using HotFolderPrint.Application.Borders.UseCases;
using Microsoft.Extensions.Logging;

namespace HotFolderPrint.Application.Borders.UseCases;
public class SelectBorderGroupCommandHandler : IRequestHandler<SelectBorderGroupCommand>
{
    private readonly IBorderRepository _borders;
    private readonly BorderState _state;
    private readonly ILogger<SelectBorderGroupCommandHandler> _logger;

    public SelectBorderGroupCommandHandler(IBorderRepository borders, BorderState state, ILogger<SelectBorderGroupCommandHandler> logger)
    {
        _borders = borders;
        _state = state;
        _logger = logger;
    }

    public async Task Handle(SelectBorderGroupCommand command, CancellationToken cancellationToken)
    {
        try
        {
            // The repository call comes first, so a storage failure leaves the in-memory selection
            // untouched. Errors are logged and swallowed.
            await _borders.SelectAsync(command.BorderGroup);
            // Unselects every other group in memory but emits no new list; only the group objects
            // change.
            _state.Select(command.BorderGroup);
        }
        catch (Exception ex)
        {
            _logger.LogError($"SelectBorderGroupCommandHandler::{ex}");
        }
    }
}
