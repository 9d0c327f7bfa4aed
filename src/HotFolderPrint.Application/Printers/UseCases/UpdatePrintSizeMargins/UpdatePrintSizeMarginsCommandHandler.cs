/*
 * Saves the margins for one print size of a printer, then rebuilds the loaded printer sizes and
 * settings through UpdatePrinterSettingsCommand. Any exception from either step is logged with its
 * message and shown in the UI with the print size name.
 */
using HotFolderPrint.Application.Printers.Repositories;
using HotFolderPrint.Application.Printers.UseCases.UpdatePrinterSettings;
using MediatR;
using Microsoft.Extensions.Logging;

namespace HotFolderPrint.Application.Printers.UseCases.UpdatePrintSizeMargins;

internal sealed class UpdatePrintSizeMarginsCommandHandler : IRequestHandler<UpdatePrintSizeMarginsCommand>
{
	private readonly IPrinterSettingsRepository _settings;
	private readonly IUiNotifier _notifier;
	private readonly IMediator _mediator;
	private readonly ILogger<UpdatePrintSizeMarginsCommandHandler> _logger;

	public UpdatePrintSizeMarginsCommandHandler(
		IPrinterSettingsRepository settings,
		IUiNotifier notifier,
		IMediator mediator,
		ILogger<UpdatePrintSizeMarginsCommandHandler> logger)
	{
		_settings = settings;
		_notifier = notifier;
		_mediator = mediator;
		_logger = logger;
	}

	public async Task Handle(UpdatePrintSizeMarginsCommand request, CancellationToken cancellationToken)
	{
		try
		{
			await _settings.UpdatePrintSizeMarginsAsync(request.SerialNumer, request.PrintSizeMargins);
			// Sent only after the save completes, so the reload reads the new margins.
			await _mediator.Send(new UpdatePrinterSettingsCommand());

			_notifier.NotifySuccess("UpdatePrintSizeMarginsSuccess");
		}
		catch (Exception e)
		{
			_notifier.NotifyError("UpdatePrintSizeMarginsFailed", [request.PrintSizeMargins.PrintSize]);
			_logger.LogError("Error writing print size margins: " + e.Message);
		}
	}
}
