/*
 * Per-printer settings keyed by serial number. Media type is set at creation and later only
 * through UpdateMediaTypeAsync, which also takes the ICM file; UpdatePrinterSettingsAsync leaves
 * it out. Margins are updated separately.
 */
using HotFolderPrint.Application.Printers.Settings;

namespace HotFolderPrint.Application.Printers.Repositories;

public interface IPrinterSettingsRepository
{
    Task CreateAsync(string serialNumber, string name, string displayName, string icmFile, string overcoat, bool decurl, string partialMatte, bool highDensity, bool highQuality, string mediaType);
    Task<PrinterSettings> GetPrinterSettingsAsync(string serialNumber);
    Task UpdatePrinterSettingsAsync(string serialNumber, string name, string displayName, string icmFile, string overcoat, bool decurl, string partialMatte, bool highDensity, bool highQuality);
    Task<List<PrinterSettings>> GetAllPrinterSettingsAsync();
    Task UpdateMediaTypeAsync(string serialNumber, string mediaType, string icmFile);
    Task UpdatePrintSizeMarginsAsync(string serialNumber, PrintSizeMargins printSizeMargins);
}
