/*
 * Handler signatures used by ILitePrintService's PrinterEvent and PrintEvent events.
 */
using LitePrint.Models;

namespace LitePrint
{
    public delegate void PrinterDelegate(PrinterEventArgs printerEventArgs);

    public delegate void PrintDelegate(PrintJobModel printJobModel);
}
