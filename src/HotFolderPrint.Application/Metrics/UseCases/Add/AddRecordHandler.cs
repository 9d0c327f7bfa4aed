/*
 * Turns a finished print into a metrics record and stores it through the metrics repository. Most
 * values are copied from the print model; the rest come from a new id, the local clock, the entry
 * assembly's version and the device's operating system version.
 */
using IXVONO.Pi.DeviceInfo;
using MediatR;
using System.Reflection;

namespace HotFolderPrint.Application.Metrics.UseCases.Add;

internal class AddRecordCommandHandler(IMetricsRepository metricsRepository, IDeviceInfoService deviceInfoService) : IRequestHandler<AddRecordCommand>
{
    private readonly IMetricsRepository _metricsRepository = metricsRepository;
    private readonly IDeviceInfoService _deviceInfoService = deviceInfoService;

    public async Task Handle(AddRecordCommand request, CancellationToken cancellationToken)
    {
        // Border and partial matte keep only file names, e.g. a template path ending in
        // "Borders/4x6/frame.png" gives "frame.png", and a null path gives null. The software
        // version is null when there is no entry assembly or it has no version. The record starts
        // with one failed sync try, not zero.
        await _metricsRepository.AddAsync(new MetricsModel(
                                                id: Guid.NewGuid(),
                                                printStatus: request.Print.Status,
                                                inputTime: request.Print.CreateDatetime,
                                                printTime: DateTime.Now,
                                                edited: false,
                                                outputQuantity: request.Print.Copies,
                                                softwareVersion: Assembly.GetEntryAssembly()?.GetName().Version?.ToString(),
                                                osVersion: _deviceInfoService.OperatingSystemVersion,
                                                printerSerialNumber: request.Print.SerialNumber,
                                                printSize: request.Print.PrintSize,
                                                printerMedia: request.Print.PaperType,
                                                inputSource: request.Print.Source.ToString(),
                                                printer: request.Print.PrinterType,
                                                border: Path.GetFileName(request.Print.TemplateFilename),
                                                partialMatte: Path.GetFileName(request.Print.PartialMatteFilename),
                                                failedSyncTries: 1));
    }
}
