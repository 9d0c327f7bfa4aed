/*
 * Saves edited printer settings for one serial number, then sends UpdatePrinterSettingsCommand so
 * the loaded sizes and settings are rebuilt from storage, and tells the UI on success.
 */
using HotFolderPrint.Application.Printers.Repositories;
using HotFolderPrint.Application.Printers.UseCases.UpdatePrinterSettings;
using MediatR;
using Microsoft.Extensions.Logging;

namespace HotFolderPrint.Application.Printers.UseCases.SetPrinterSettings;

internal sealed class SetPrinterSettingsCommandHandler : IRequestHandler<SetPrinterSettingsCommand>
{
	private readonly IPrinterSettingsRepository _settings;
	private readonly IPrintersRepository _printers;
	private readonly IUiNotifier _notifier;
	private readonly IMediator _mediator;
	private readonly ILogger<SetPrinterSettingsCommandHandler> _logger;

	public SetPrinterSettingsCommandHandler(
		IPrinterSettingsRepository settings,
		IPrintersRepository printers,
		IUiNotifier notifier,
		IMediator mediator,
		ILogger<SetPrinterSettingsCommandHandler> logger)
	{
		_settings = settings;
		_printers = printers;
		_notifier = notifier;
		_mediator = mediator;
		_logger = logger;
	}

	public async Task Handle(SetPrinterSettingsCommand request, CancellationToken cancellationToken)
	{
		try
		{
			// Media type is not written here; only the type, name, ICM file and processing options
			// are.
			await _settings.UpdatePrinterSettingsAsync(
				request.PrinterSettings.SerialNumber,
				request.PrinterSettings.PrinterType,
				request.PrinterSettings.DisplayName,
				request.PrinterSettings.IcmFile,
				request.PrinterSettings.Overcoat,
				request.PrinterSettings.Decurl,
				request.PrinterSettings.PartialMatte,
				request.PrinterSettings.HighDensity,
				request.PrinterSettings.HighQuality);

			await _mediator.Send(new UpdatePrinterSettingsCommand());

			_notifier.NotifySuccess("SetPrinterSettingsSuccess");
		}
		catch (Exception e)
		{
			// A failure in either the write or the reload lands here and reports the display name.
			// A successful write followed by a failed reload is therefore still shown as a
			// failure.
			_notifier.NotifyError("PrinterSettingsFailed", [request.PrinterSettings.DisplayName]);
			_logger.LogError("Error writing printer settings: " + e.Message);
		}
	}
}
