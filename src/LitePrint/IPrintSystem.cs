/*
 * Device-level print contract in which devices are int keys, listed with their printer type by
 * GetPrinters. It queries status, media, serial number and free buffers per device. Print sends a
 * list of jobs with one layout and reports success, while UpdatePrintJobStatus writes a status
 * onto a job list.
 */
using IXVONO.Images;
using LitePrint.Models;
using IImage = IXVONO.Images.IImage;

namespace LitePrint
{
    public interface IPrintSystem
    {
        void Initialize();
        PrinterInfoModel? GetPrinterInfo(int device);
        PrinterStatus GetPrinterStatus(int device);
        int GetMediaRemaining(int device);
        bool Print(int device, List<PrintJobModel> printJobModels, PrintLayoutModel printLayoutModel);

        Dictionary<int, DevicePrintSizeModel>? GetPrintSizes();

        Dictionary<int, PrinterTypes>? GetPrinters();

        int GetFreeBufferCount(int device);
        bool IsUnusedRibbon(int device);
        string GetSerialNumber(int device);
        PrinterStatus GetPrinterStatusDirect(int device);
        bool IsDeviceOnline(int device);
        string GetMediaLotNo(int device);
        List<PrintSizeModel>? GetAllPrintSizes();
        int GetMulticutImageCount(PrintSizeModel printSizeModel);
        /// <summary>
        /// skipUpdatFailed defaults to false, so callers that omit it get the default update
        /// behaviour.
        /// </summary>
        void UpdatePrintJobStatus(List<PrintJobModel> printJobModels, ImageStatus status, bool skipUpdatFailed=false);
        MediaTypes GetMediaType(int device, PrinterTypes printerTypes);
    }
}
