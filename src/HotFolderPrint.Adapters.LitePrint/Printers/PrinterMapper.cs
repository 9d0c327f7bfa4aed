/*
 * Static conversions from LitePrint SDK models to application models, and from application
 * settings and partial matte groups back to SDK models. Printer status goes through two
 * independent helpers. One normalises the status so that values outside a fixed set become
 * STATUS_SYSTEMERR. The other derives a severity of 0 or 1 from the raw status.
 */
using HotFolderPrint.Application.Printers;
using LitePrint;
using LitePrint.Models;
using HotFolderPrint.Application.Printers.Settings;

namespace HotFolderPrint.Adapters.LitePrint.Printers;

/// <summary>
/// Converts LitePrint models to Application model.
/// </summary>
internal static class PrinterMapper
{
    /// <summary>
    /// Status appears three times: as the name of the normalised status, as a severity computed
    /// from the raw status, and as the normalised status's int value. Example: STATUS_MOTCOOLING is
    /// normalised to STATUS_SYSTEMERR, yet it gets severity 0 because severity reads the raw value.
    /// </summary>
    public static Application.Printers.Printer Map(PrinterInfoModel printer)
    {
        return new Application.Printers.Printer(printer.DeviceId, 
            printer.SerialNumber, 
            printer.PrinterType, 
            printer.PrinterTypesValue.ToString(), 
            GetPrinterStatus(printer.Status).ToString(), 
            GetSeverity(printer.Status), 
            (int) GetPrinterStatus(printer.Status),
            printer.MediaType, 
            printer.MediaTypesValue.ToString(), 

            printer.PaperType, 
            printer.PaperTypesValue.ToString(), 

            printer.MediaRemaining, 
            printer.LifeCounter, 
            printer.FirmwareVersion, 
            printer.ColorDataVersion);
    }
    
    public static Application.Printers.PrintSize Map(PrintSizeModel printSizeModel)
    {
        return new Application.Printers.PrintSize(printSizeModel.PrintSize, printSizeModel.ImageWidth, printSizeModel.ImageHeight);
    }

    /// <summary>
    /// Overcoat, PrinterType and PartialMatte are parsed by enum name, and Enum.Parse throws if a
    /// stored string is not a defined name. IcmFile holds a path; only its file name goes to
    /// IcmFile, while the full path is kept in IcmFilePath.
    /// </summary>
    public static PrinterSettingsModel Map(PrinterSettings settings, List<string> sizes)
    {
        return new PrinterSettingsModel
        {
            Overcoat = Enum.Parse<Overcoat>(settings.Overcoat),
            IcmFile = Path.GetFileName(settings.IcmFile),
            IcmFilePath = settings.IcmFile,
            PrinterTypes = Enum.Parse<PrinterTypes>(settings.PrinterType),
            PrintSizes = sizes,
            SerialNumber = settings.SerialNumber,
            PartialMatte = Enum.Parse<Overcoat>(settings.PartialMatte),
            Decurl = settings.Decurl,
            HighDensity = settings.HighDensity,
            HighQuality = settings.HighQuality
        };
    }

    /// <summary>
    /// Each group becomes one model keyed by its Size, and Dictionary.Add throws if two groups
    /// share a size. Within a group, a later entry with the same orientation overwrites an earlier
    /// one, and an orientation with no entry leaves that file unset.
    /// </summary>
    public static Dictionary<string, PartialMatteModel> Map(List<Application.PartialMattes.PartialMatteGroup> partialMatteGroups)
    {
        var partialMatteModels = new Dictionary<string, PartialMatteModel>();

        foreach (var partialMatteGroup in partialMatteGroups)
        {
            var model = new PartialMatteModel();

            foreach (var partialMatte in partialMatteGroup.PartialMattes)
            {
                switch (partialMatte.Orientation)
                {
                    case Application.Common.ImageOrientation.Landscape:
                    {
                        model.LandscapeFile = partialMatte.FilePath.LocalPath;
                    }
                        break;
                    case Application.Common.ImageOrientation.Portrait:
                    {
                        model.PortraitFile = partialMatte.FilePath.LocalPath;
                    }
                        break;
                    case Application.Common.ImageOrientation.Square:
                    {
                        model.SquareFile = partialMatte.FilePath.LocalPath;
                    }
                        break;
                }
            }

            partialMatteModels.Add(partialMatteGroup.Size, model);
        }

        return partialMatteModels;
    }

    /// <summary>
    /// Statuses in this list pass through unchanged. Every other status, whether known or not, is
    /// reported as STATUS_SYSTEMERR.
    /// </summary>
    private static PrinterStatus GetPrinterStatus(PrinterStatus printerStatus)
    {
        return printerStatus switch
        {
            PrinterStatus.STATUS_OK or
                PrinterStatus.STATUS_PAPEROUT or
                PrinterStatus.STATUS_RIBBONOUT or
                PrinterStatus.STATUS_COVEROPEN or
                PrinterStatus.STATUS_RIBBONERR or
                PrinterStatus.STATUS_PAPERERR or
                PrinterStatus.STATUS_PAPERJAM or
                PrinterStatus.STATUS_SCRAPBOXERR or
                PrinterStatus.STATUS_OFFLINE or
                PrinterStatus.STATUS_PRINTING or
                PrinterStatus.STATUS_INVALID_MEDIATYPE or
                PrinterStatus.STATUS_PANORAMIC_RIBBONOUT or
                PrinterStatus.STATUS_FINISHING => printerStatus,
            _ => PrinterStatus.STATUS_SYSTEMERR
        };
    }

    /// <summary>
    /// OK, NOBUFFER, NOSTATUS, MOTCOOLING and PRINTING count as severity 0. Any other value,
    /// including unknown ones, counts as 1.
    /// </summary>
    private static int GetSeverity(PrinterStatus printerStatus)
    {
        return printerStatus switch
        {
            PrinterStatus.STATUS_OK or PrinterStatus.STATUS_NOBUFFER or PrinterStatus.STATUS_NOSTATUS or
                PrinterStatus.STATUS_MOTCOOLING or PrinterStatus.STATUS_PRINTING => 0,
            _ => 1
        };
    }
}
