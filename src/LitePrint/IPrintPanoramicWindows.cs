/*
 * Prints one job on a device for a given size, printer and media type, reporting success.
 */
using LitePrint.Models;

namespace LitePrint;

public interface IPrintPanoramicWindows
{
    bool Print(int device, PrintJobModel printJobModel, PrintSizeModel printSizeModel, PrinterTypes printerTypes, MediaTypes mediaTypes);
}
