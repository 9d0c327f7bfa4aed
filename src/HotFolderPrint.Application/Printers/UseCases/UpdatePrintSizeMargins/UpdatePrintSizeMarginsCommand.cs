/*
 * Request to save the margins of one print size for the printer with the given serial number.
 */
using HotFolderPrint.Application.Printers.Settings;
using MediatR;

namespace HotFolderPrint.Application.Printers.UseCases.UpdatePrintSizeMargins;

public sealed class UpdatePrintSizeMarginsCommand : IRequest
{
	public string SerialNumer { get; }
	public PrintSizeMargins PrintSizeMargins { get; }

	public UpdatePrintSizeMarginsCommand(string serialNumber, PrintSizeMargins printSizeMargins)
	{
		SerialNumer = serialNumber;
		PrintSizeMargins = printSizeMargins;
	}
}
