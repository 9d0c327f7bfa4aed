/*
 * Request with no data that makes the printer repository reload sizes and settings.
 */
using HotFolderPrint.Application.Printers.UseCases.SetPrinterSettings;
using MediatR;

namespace HotFolderPrint.Application.Printers.UseCases.UpdatePrinterSettings;

public sealed class UpdatePrinterSettingsCommand : IRequest
{
	public UpdatePrinterSettingsCommand()
	{
	}
}
