/*
 * Request for a one-copy test print of an image at a print size, on the printer with the given
 * serial, using the given margins.
 */
using HotFolderPrint.Application.Printers.Settings;
using MediatR;

namespace HotFolderPrint.Application.Print.UseCases.TestPrint;

public sealed class TestPrintCommand : IRequest
{
	public string ImageFileLocation { get; }
	public string PrintSize { get; }
	public string SerialNumber { get; }
	public PrintSizeMargins PrintSizeMargins { get; }

	public TestPrintCommand(string imageFileLocation, string printSize, string serialNumber, PrintSizeMargins printSizeMargins)
	{
		ImageFileLocation = imageFileLocation;
		PrintSize = printSize;
		SerialNumber = serialNumber;
		PrintSizeMargins = printSizeMargins;
	}
}
