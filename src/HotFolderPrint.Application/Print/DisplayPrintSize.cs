/*
 * One selectable print size tied to a printer serial. Only PrinterName is settable, so
 * PrintSizesService can relabel entries with printer names.
 */
namespace HotFolderPrint.Application.Print
{
    public class DisplayPrintSize
    {
        public string PrinterName { get; set; }
        public string SerialNumber { get; }
        public string PrintSize { get; }

        public DisplayPrintSize(string printerName, string serialNumber, string printSize)
        {
            PrinterName = printerName;
            SerialNumber = serialNumber;
            PrintSize = printSize;
        }
    }
}
