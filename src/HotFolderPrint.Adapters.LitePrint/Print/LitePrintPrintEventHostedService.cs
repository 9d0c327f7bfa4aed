/*
 * Turns LitePrint print-job events into application state. Each event's job is matched by Id to a
 * PrintModel in the shared list cache. That model is created from the job if it is absent or
 * refreshed if present, and is then announced through MediatR. StartAsync subscribes the handler
 * and StopAsync unsubscribes it, so events are handled only between those two calls. When a job
 * ends, either completed or canceled with error, the image files of models marked DeleteImage are
 * deleted, the model leaves the cache, and a metrics record is sent.
 */
using HotFolderPrint.Application;
using HotFolderPrint.Application.FileSystem;
using HotFolderPrint.Application.Metrics.UseCases.Add;
using HotFolderPrint.Application.Print;
using LitePrint;
using MediatR;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using System.Linq;
namespace HotFolderPrint.Adapters.LitePrint.Print;

internal sealed class LitePrintPrintEventHostedService : IHostedService
{
    private readonly ILitePrintService _litePrint;
    private readonly IListCache<PrintModel> _cache;
    private readonly IServiceProvider _serviceProvider;
    private readonly ILogger<LitePrintPrintEventHostedService> _logger;

    public LitePrintPrintEventHostedService(ILitePrintService litePrint, IListCache<PrintModel> cache, IServiceProvider serviceProvider, ILogger<LitePrintPrintEventHostedService> logger)
    {
        _litePrint = litePrint;
        _cache = cache;
        _serviceProvider = serviceProvider;
        _logger = logger;
    }

    public Task StartAsync(CancellationToken cancellationToken)
    {
        _litePrint.PrintEvent += _litePrint_PrintEvent;
        return Task.CompletedTask;
    }

    /// <summary>
    /// The handler is async void because the event delegate returns nothing. The whole body sits in
    /// try/catch so that a failure is logged instead of escaping a handler that no caller can
    /// await.
    /// </summary>
    private async void _litePrint_PrintEvent(global::LitePrint.Models.PrintJobModel printJobModel)
    {
        try
        {
            // The file system and mediator are resolved from a fresh scope for each event, and
            // that scope is disposed when the handler returns.
            using var scope = _serviceProvider.CreateScope();
            var fileSystem = scope.ServiceProvider.GetRequiredService<IFileSystemRepository>();
            var mediator = scope.ServiceProvider.GetRequiredService<IMediator>();

            var printModel = _cache
                .Get()
                .FirstOrDefault(x => x.Id == printJobModel.Id);

            // A job missing from the cache is rebuilt from the job itself. PrintMapper.Map leaves
            // DeleteImage and Source unset on that model.
            if (printModel == null)
            {
                printModel = PrintMapper.Map(printJobModel);
                _cache.Add(printModel);
            }
            else
            {
                // Only the fields the printer reports back are copied. Settings chosen at submit
                // time keep their cached values.
                printModel.Status = printJobModel.Status.ToString();
                printModel.SerialNumber = printJobModel.SerialNumber;
                printModel.PaperType = printJobModel.PaperType;
                printModel.PrinterType = printJobModel.PrinterType;
                printModel.PartialMatteFilename = printJobModel.AppliedPartialMatteFilename;
            }

            await mediator.Publish(new PrintModelStatusChangedEvent(printModel));
            if (printJobModel.Status == global::LitePrint.ImageStatus.NotifyJobCompleted || printJobModel.Status == global::LitePrint.ImageStatus.NotifyJobCanceledWithError)
            {
                // The && short-circuits, so DeleteFile runs only for DeleteImage models, and the
                // back is considered only after the front was deleted.
                if (printModel.DeleteImage && fileSystem.DeleteFile(printModel.ImageFilename))
                {
                    // a postcard's back is the shared blank resource image, which stays
                    if (string.IsNullOrEmpty(printModel.ImageFilenameBack) || printModel.ImageFilenameBack == ResourceFileExt.GetResourceFileInfo("./Res/BlankImage.jpg").FullName
                        || fileSystem.DeleteFile(printModel.ImageFilenameBack))
                    {
                        // The model leaves the cache only after both deletions succeed. A model
                        // whose files remain stays cached, which keeps PrintRepository's batch
                        // Print from queuing those files again.
                        _cache.Remove(printModel);
                    }
                }

                // This record is sent for every finished job, whether or not anything was deleted.
                await mediator.Send(new AddRecordCommand(printModel));
            }
        }
        catch (Exception e)
        {
            _logger.LogError(e, "Print event handling failed");
        }
    }

    public Task StopAsync(CancellationToken cancellationToken)
    {
        _litePrint.PrintEvent -= _litePrint_PrintEvent;
        return Task.CompletedTask;
    }
}
