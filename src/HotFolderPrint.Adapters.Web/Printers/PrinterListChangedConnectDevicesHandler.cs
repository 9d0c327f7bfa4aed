using HotFolderPrint.Application.PartyPrint.Nodes;
using HotFolderPrint.Application.PartyPrint.PrinterCapabilities;
using HotFolderPrint.Application.PartyPrint.Settings;
using HotFolderPrint.Application.Printers.Repositories;
using HotFolderPrint.Application.Printers.UseCases.PrinterStatusChanged;
using MediatR;
using Microsoft.Extensions.Logging;

namespace HotFolderPrint.Adapters.Web.Printers;

// Sends the connected printers to the server and takes their capabilities (print size, overcoat) from its answer;
// printers that are gone are no longer connected.
internal sealed class PrinterListChangedConnectDevicesHandler : INotificationHandler<PrinterListChangedEvent>
{
    private readonly INodesRepository _nodesRepository;
    private readonly IPartyPrintSettingsRepository _partyPrintSettingsRepository;
    private readonly IPrinterSettingsRepository _printerSettingsRepository;
    private readonly IPrinterCapabilitiesRepository _printerCapabilitiesRepository;
    private readonly ILogger<PrinterListChangedConnectDevicesHandler> _logger;

    public PrinterListChangedConnectDevicesHandler(
        INodesRepository nodesRepository,
        IPartyPrintSettingsRepository partyPrintSettingsRepository,
        IPrinterSettingsRepository printerSettingsRepository,
        IPrinterCapabilitiesRepository printerCapabilitiesRepository,
        ILogger<PrinterListChangedConnectDevicesHandler> logger)
    {
        _nodesRepository = nodesRepository;
        _partyPrintSettingsRepository = partyPrintSettingsRepository;
        _printerSettingsRepository = printerSettingsRepository;
        _printerCapabilitiesRepository = printerCapabilitiesRepository;
        _logger = logger;
    }

    public async Task Handle(PrinterListChangedEvent notification, CancellationToken cancellationToken)
    {
        var settings = await _partyPrintSettingsRepository.GetAsync();
        if (settings.NodeId == Guid.Empty)
        {
            return;
        }

        try
        {
            var devices = _printerCapabilitiesRepository.GetDevices(notification.Printers, await _printerSettingsRepository.GetAllPrinterSettingsAsync());

            var connected = await _nodesRepository.DeviceConnectAsync(settings.NodeId, devices);
            foreach (var device in connected)
            {
                _printerCapabilitiesRepository.UpdateCapabilities(device.SerialNumber, device.PrintSize, device.Overcoat, device.Icm, true);
            }

            for (var gone = _printerCapabilitiesRepository.GetPrinterCapabilities();
                 gone != null && connected.All(x => x.SerialNumber != gone.SerialNumber);
                 gone = _printerCapabilitiesRepository.GetPrinterCapabilities())
            {
                _printerCapabilitiesRepository.UpdateCapabilities(gone.SerialNumber, gone.PrintSize, gone.Overcoat, gone.Icm, false);
            }
        }
        catch (Exception e)
        {
            _logger.LogError($"PrinterListChangedConnectDevicesHandler::Handle() exception {e}");
        }
    }
}
