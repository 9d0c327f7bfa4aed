/*
 * Makes sure a newly added printer has stored settings that fit its loaded media. If no settings
 * are stored for the serial number, it creates them from the configured defaults for the printer's
 * model, type and media. If stored settings name a different media, it updates the media and picks
 * an ICM file; if the media matches, it does nothing. A failure to load defaults, signalled as
 * InvalidOperationException, is logged and shown in the UI, while other exceptions reach the
 * caller.
 */
using HotFolderPrint.Application.Printers.Repositories;
using MediatR;
using Microsoft.Extensions.Logging;

namespace HotFolderPrint.Application.Printers;

internal sealed class PrinterAddedSetPrinterSettingsHandler : INotificationHandler<PrinterAddedEvent>
{
	private readonly IPrinterSettingsRepository _settings;
	private readonly IPrintersConfigurationRepository _defaultSettings;
	private readonly ILogger<PrinterAddedSetPrinterSettingsHandler> _logger;
	private readonly IUiNotifier _uiNotifier;

	public PrinterAddedSetPrinterSettingsHandler(
		IPrinterSettingsRepository settings,
		IPrintersConfigurationRepository defaultSettings,
		ILogger<PrinterAddedSetPrinterSettingsHandler> logger,
		IUiNotifier uiNotifier)
	{
		_settings = settings;
		_defaultSettings = defaultSettings;
		_logger = logger;
		_uiNotifier = uiNotifier;
	}

	public async Task Handle(PrinterAddedEvent notification, CancellationToken cancellationToken)
	{
		var printerSettings = await _settings.GetPrinterSettingsAsync(notification.Printer.SerialNumber);
		if (printerSettings == null)
		{
			try
			{
				var defaultSettings = await _defaultSettings.GetDefaultPrinterSettingsAsync(notification.Printer.PrinterModel, notification.Printer.PrinterType, notification.Printer.MediaTypeValue, notification.Printer.SerialNumber);
				// Type, name and processing options come from the defaults, while serial number
				// and media come from the printer.
				await _settings.CreateAsync(
					notification.Printer.SerialNumber,
					defaultSettings.PrinterType,
					defaultSettings.DisplayName,
					defaultSettings.IcmFile,
					defaultSettings.Overcoat,
					defaultSettings.Decurl,
					defaultSettings.PartialMatte,
					defaultSettings.HighDensity,
					defaultSettings.HighQuality,
					notification.Printer.MediaTypeValue);
			}
			catch (InvalidOperationException)
			{
				_logger.LogError("Could not load printer defaults");
				_uiNotifier.NotifyError("PrinterDefaultsError", [notification.Printer.PrinterType]);
			}
		}
		else
		{
			if (printerSettings.MediaType != notification.Printer.MediaTypeValue)
			{
				// When no media was stored yet, the current ICM file is kept. When one media
				// replaces another, the ICM file from the defaults for the new media is used
				// instead.
				if (string.IsNullOrEmpty(printerSettings.MediaType))
				{
					await _settings.UpdateMediaTypeAsync(notification.Printer.SerialNumber, notification.Printer.MediaTypeValue, printerSettings.IcmFile);
				}
				else
				{
					try
					{
						var defaultSettings = await _defaultSettings.GetDefaultPrinterSettingsAsync(notification.Printer.PrinterModel, notification.Printer.PrinterType, notification.Printer.MediaTypeValue, notification.Printer.SerialNumber);
						await _settings.UpdateMediaTypeAsync(notification.Printer.SerialNumber, notification.Printer.MediaTypeValue, defaultSettings.IcmFile);
					}
					catch (InvalidOperationException)
					{
						_logger.LogError("Could not load printer defaults");
						_uiNotifier.NotifyError("PrinterDefaultsError", [notification.Printer.PrinterType]);
					}
				}
			}
		}
	}
}
