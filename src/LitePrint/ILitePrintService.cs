/*
 * Public face of the print service: it reports printers and print sizes, accepts PrintJobModel
 * jobs, controls printing and media settings, and notifies subscribers through PrinterEvent and
 * PrintEvent. Print sizes come back keyed by an int device, and one GetCurrentPrintSizes overload
 * looks up a single device by serial number instead.
 */
using LitePrint.Models;

namespace LitePrint
{
    public interface ILitePrintService
    {
        event PrinterDelegate? PrinterEvent;
        event PrintDelegate? PrintEvent;
        List<PrinterInfoModel> GetPrinterInfo();
        void Print(PrintJobModel printJobModel);
        Dictionary<int, DevicePrintSizeModel>? GetPrintSizes();
        DevicePrintSizeModel? GetCurrentPrintSizes(string serialnumber);
        Dictionary<int, DevicePrintSizeModel>? GetCurrentPrintSizes();
        void StartPrinting();
        bool IsPrinting();
        void Initialize();
        void LoadConfiguration();
        bool DeletePrintJob(string id);
        void SetPrinterSettings(List<PrinterSettingsModel> printerSettingsModels);
        bool HasCorrectMedia(int device, string prefix);
        void SetMediaLot(PrinterTypes printerTypes, string prefix);
        List<PrintSizeModel>? GetAllPrintSizes();
        void SetMultiCutTimeout(int multiCutTimeout);
    }
}
