/*
 * Central printer query contract: it lists printers and print sizes and applies per-printer
 * settings together with partial matte groups. It gives cropping definitions and default sizes for
 * simplex, duplex and template printing. It also answers which features a printer type supports,
 * such as duplex, decurl, partial matte, high density and high quality. Initialize and
 * LoadPrinterSizes are separate calls.
 */
using HotFolderPrint.Application.PartialMattes;
using HotFolderPrint.Application.Print;
using HotFolderPrint.Application.Printers.Settings;

namespace HotFolderPrint.Application.Printers.Repositories;

public interface IPrintersRepository
{
    void Initialize();
    List<Printer> GetPrinters();
    List<PrintSize> GetAllPrintSizes();
    List<PrinterPrintSize> GetAvailablePrintSizes();
    Printer GetPrinter(string serialNumber);
    int GetPrinterTypeValue(string printerType);
    void SetPrinterSettings(List<PrinterSettings> settings, List<PartialMatteGroup> partialMattes);
    void LoadPrinterSizes();
    CropDefinition GetPrinterCroppingDefinition(string targetSize);
    string GetSimplexDefaultPrintSize();
    string GetDuplexDefaultPrintSize();
    string GetTemplateDefaultPrintSize();
    List<string> GetSimplexPrintSizes();
    List<string> GetDuplexPrintSizes();
    List<DisplayPrintSize> GetDisplayPrintSizes();
    void SortDisplayPrintSizes(List<DisplayPrintSize> displayPrintSizes);
    bool IsDuplexAvailable();
    void SetMulticutTimeout(int multicutTimeout);
    bool IsDecurlAvailable(string printerType);
    bool IsPartialMatteAvailable(string printerType);
    string GetAvailableCalendarPrintSize();
    List<string> GetAvailablePhotobookPrintSize();
    List<string> GetAvailableFoldedCardPrintSize();
    List<string> GetAvailableTrifoldSimplexPrintSize();
    List<string> GetAvailableTrifoldDuplexPrintSize();
    string GetTrifoldDuplexPrintSize(string printSize);
    bool IsHighDensityAvailable(string printerType);
    bool IsHighQualityAvailable(string printerType);
    List<PrintSizeMargins> GetPrintSizes(string serialNumber);
    bool AllowAjustMarginsPrintSize(string printSize);
    /// <summary>
    /// ListBorderGroupsCommandHandler publishes this list to BorderState.PrintSizes.
    /// </summary>
    List<PrintSize> GetTemplatePrintSizes();
}
