/*
 * Supplies default printer settings for a model, type, media and serial number. It also lists the
 * overcoat, ICM profile and partial matte options for a printer type.
 */
using HotFolderPrint.Application.Printers.Settings;

namespace HotFolderPrint.Application.Printers.Repositories;

public interface IPrintersConfigurationRepository
{
    Task<PrinterSettings> GetDefaultPrinterSettingsAsync(string printerModel, string printerType, string mediaType, string serialNumber);
    List<string> GetPrinterOvercoatOptions(string printerType);
    List<string> GetPrinterIcmProfilesOptions(string printerType);
    List<string> GetPrinterPartialMatteOptions(string printerType);
}
