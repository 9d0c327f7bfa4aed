/*
 * Keeps a cached list of capability records, one per printer serial number, and builds Device view
 * models from printers and their saved settings. UpdateCapabilities adds a record the first time a
 * serial number is seen and overwrites its size, overcoat and ICM fields after that. The
 * device-information handler forwards message fields to it without touching the connection flag.
 * GetPrinterCapabilities returns the first record marked connected, and GetStatusString turns
 * status code strings into display text.
 */
using HotFolderPrint.Application;
using HotFolderPrint.Application.PartyPrint.PrinterCapabilities;
using HotFolderPrint.Application.Printers.Repositories;
using HotFolderPrint.Web.Common.Messages;
using HotFolderPrint.Web.Common.Models;
using LitePrint;
using MediatR;

namespace HotFolderPrint.Adapters.LitePrint.Printers;

internal class PrinterCapabilitiesRepository : IPrinterCapabilitiesRepository
{
    private readonly IPrintersRepository _printersRepository;
    private readonly IListCache<PrinterCapabilitiesModel> _cache;

    public PrinterCapabilitiesRepository(IPrintersRepository printersRepository, IListCache<PrinterCapabilitiesModel> cache)
    {
        _printersRepository = printersRepository;
        _cache = cache;
    }

    public PrinterCapabilitiesModel? GetPrinterCapabilities()
    {
        // Returns null when no cached record has Connected set.
        var capabilities = _cache.Get();

        return capabilities.FirstOrDefault(x => x.Connected);
    }

    private void HotFolderPrintWeb_DeviceInformation(object? sender, DeviceInformationMessage e)
    {
        // Passing null for connected keeps whatever connection state the record already has.
        UpdateCapabilities(e.SerialNumber, e.PrintSize, e.Overcoat, e.Icm, null);
    }

    public List<Device> GetDevices(List<Application.Printers.Printer>? printers, 
        List<Application.Printers.Settings.PrinterSettings> printerSettings)
    {
        var devices = new List<Device>();
        
        // A null or empty printer list yields an empty device list.
        if(printers != null && printers.Any())
        {
            foreach (var printer in printers)
            {
                // Printers with no settings entry for their serial number are left out of the
                // result.
                var setting = printerSettings.FirstOrDefault(x => x.SerialNumber == printer.SerialNumber);

                if (setting == null)
                {
                    continue;
                }

                var paperType = $"{printer.PaperType} {printer.MediaType}";
                var status =  GetStatusString(printer.Status);
                var printerType = _printersRepository.GetPrinterTypeValue(printer.PrinterType);

                // The overcoat setting string is parsed to the Overcoat enum and passed as its int
                // value. Enum.Parse throws on an unknown name, and that exception reaches the
                // caller.
                var device = new Device(
                    printer.DeviceId.ToString(),
                    printer.SerialNumber,
                    paperType,
                    printer.FirmwareVersion,
                    printerType,
                    printer.PrinterModel,
                    printer.PrinterType,
                    printer.MediaRemaining,
                    printer.LifeCounter,
                    printer.StatusCode,
                    status,
                    printer.StatusSeverity,
                    printer.PaperTypeValue,
                    null,
                    (int)Enum.Parse<Overcoat>(setting.Overcoat),
                    null);
                    
                devices.Add(device);
            }
        }

        return devices;
    }

    public void UpdateCapabilities(string serialNumber, string printSize, int overcoat, string icm, bool? connected)
    {
        var capabilities = _cache.Get();

        // Records are matched by exact serial number, and the first match wins.
        var primary = capabilities.FirstOrDefault(x => x.SerialNumber == serialNumber);

        if (primary == null)
        {
            primary = new PrinterCapabilitiesModel
            {
                SerialNumber = serialNumber,
                PrintSize = printSize,
                Overcoat = overcoat,
                Icm = icm
            };

            _cache.Add(primary);
        }
        else
        {
            primary.PrintSize = printSize;
            primary.Overcoat = overcoat;
            primary.Icm = icm;
        }

        // When connected is null, the flag is left unchanged. A newly created record then keeps
        // the model's default value.
        if (connected.HasValue)
        {
            primary.Connected = connected.Value;
        }
    }
        
    public string GetStatusString(string status)
    {
        // Any string not listed, including null-free unknown codes, falls through to "System
        // Error", the same text shown for STATUS_SYSTEMERR.
        return status switch
        {
            "STATUS_UNKNOWN" => "Unknown",
            "STATUS_OK" => "Ready",
            "STATUS_NOBUFFER" => "No Buffer",
            "STATUS_NOSTATUS" => "No Status",
            "STATUS_PAPEROUT" => "Paper Out",
            "STATUS_RIBBONOUT" => "Ribbon Out",
            "STATUS_COVEROPEN" => "Cover Open",
            "STATUS_RIBBONERR" => "Ribbon Error",
            "STATUS_PAPERERR" => "Paper Error",
            "STATUS_PAPERJAM" => "Paper Jam",
            "STATUS_SCRAPBOXERR" => "Scrapbox Error",
            "STATUS_MOTCOOLING" => "Motor Cooling",
            "STATUS_DATAERR" => "Data Error",
            "STATUS_SYSTEMERR" => "System Error",
            "STATUS_HARDWAREERR" => "Hardware Error",
            "STATUS_NOT_INITIALIZED" => "Not Initialized",
            "STATUS_OFFLINE" => "Offline",
            "STATUS_PRINTING" => "Printing",
            "STATUS_INVALID_MEDIATYPE" => "Invalid Media Type",
            "STATUS_PANORAMIC_RIBBONOUT" => "Ribbon Out for Panoramic",
            "STATUS_FINISHING" => "Finishing",
            _ => "System Error"
        };
    }
}
