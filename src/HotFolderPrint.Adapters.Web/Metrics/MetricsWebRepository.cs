using HotFolderPrint.Application.Metrics;
using HotFolderPrint.Web.Api.V3_0;
using HotFolderPrint.Web.Common.Models;

namespace HotFolderPrint.Adapters.Web.Metrics;

internal class MetricsWebRepository : IMetricsWebRepository
{
    private readonly IHotFolderPrintWeb _hotFolderPrintWeb;

    public MetricsWebRepository(IHotFolderPrintWeb hotFolderPrintWeb)
    {
        _hotFolderPrintWeb = hotFolderPrintWeb;
    }

    public async Task CreateAsync(MetricsModel metricsModel)
    {
        await _hotFolderPrintWeb.Metrics.CreateAsync(new MetricsRow
        {
            PrintStatus = metricsModel.PrintStatus,
            InputTime = metricsModel.InputTime,
            PrintTime = metricsModel.PrintTime,
            Edited = metricsModel.Edited,
            OutputQuantity = metricsModel.OutputQuantity,
            SoftwareVersion = metricsModel.SoftwareVersion,
            OSVersion = metricsModel.OSVersion,
            PrinterSerialNumber = metricsModel.PrinterSerialNumber,
            PrintSize = metricsModel.PrintSize,
            PrinterMedia = metricsModel.PrinterMedia,
            InputSource = metricsModel.InputSource,
            Printer = metricsModel.Printer,
            Border = metricsModel.Border,
            PartialMatte = metricsModel.PartialMatte
        });
    }
}
