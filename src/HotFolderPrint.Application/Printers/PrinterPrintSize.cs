/*
 * All print sizes offered by one printer, with that printer's name and serial.
 */
using System.Collections.Generic;

namespace HotFolderPrint.Application.Printers;

public class PrinterPrintSize
{
	public string Printer { get; }
	public string SerialNumber { get; }
	public List<PrintSize> PrintSizes { get; }

	public PrinterPrintSize(string printer, string serialNumber, List<PrintSize> printSizes)
	{
		Printer = printer;
		SerialNumber = serialNumber;
		PrintSizes = printSizes;
	}
}
