/*
 * Request to save a full set of edited printer settings.
 */
using HotFolderPrint.Application.Printers.Settings;
using MediatR;

namespace HotFolderPrint.Application.Printers.UseCases.SetPrinterSettings;

public sealed class SetPrinterSettingsCommand : IRequest
{
	public PrinterSettings PrinterSettings { get; }

	public SetPrinterSettingsCommand(PrinterSettings printerSettings)
	{
		PrinterSettings = printerSettings;
	}
}
