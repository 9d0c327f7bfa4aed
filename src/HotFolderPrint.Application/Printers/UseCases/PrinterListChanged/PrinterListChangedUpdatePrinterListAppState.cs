/*
 * Handles a printer list change by passing the new list to the shared printer list service, so its
 * stored list follows each change event.
 */
using HotFolderPrint.Application.Printers.List;
using HotFolderPrint.Application.Printers.UseCases.PrinterStatusChanged;
using MediatR;

namespace HotFolderPrint.Application.Printers.UseCases.PrinterListChanged;

internal sealed class PrinterListChangedUpdatePrinterListAppState : INotificationHandler<PrinterListChangedEvent>
{
	private readonly PrintersListService _state;

	public PrinterListChangedUpdatePrinterListAppState(PrintersListService state)
	{
		_state = state;
	}

	public async Task Handle(PrinterListChangedEvent notification, CancellationToken cancellationToken)
	{
		await _state.UpdatePrintersList(notification.Printers);
	}
}
