/*
 * Keeps the cached printer list in step with LitePrint printer reports and announces changes
 * through MediatR. StartAsync initializes the printers repository before subscribing, and
 * StopAsync unsubscribes. Each report replaces the cache and publishes PrinterAddedEvent for
 * printers not seen before. It publishes PrinterListChangedEvent when the list differs, and sends
 * one UpdatePrinterSettingsCommand when a printer is new, changed paper type, or went offline or
 * came back.
 */
using HotFolderPrint.Application;
using HotFolderPrint.Application.Printers;
using HotFolderPrint.Application.Printers.UseCases.PrinterStatusChanged;
using HotFolderPrint.Application.Printers.UseCases.UpdatePrinterSettings;
using LitePrint;
using MediatR;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace HotFolderPrint.Adapters.LitePrint.Printers;

internal sealed class LitePrintPrintersEventHostedService : IHostedService
{
    private readonly ILitePrintService _litePrint;
    private readonly IServiceProvider _services;
    private readonly ILogger<LitePrintPrintersEventHostedService> _logger;

    public LitePrintPrintersEventHostedService(ILitePrintService litePrint, IServiceProvider services, ILogger<LitePrintPrintersEventHostedService> logger)
    {
        _litePrint = litePrint;
        _services = services;
        _logger = logger;
    }

    public Task StartAsync(CancellationToken cancellationToken)
    {
        // the start-up tasks have unpacked LitePrint's Res files by now
        _services.GetRequiredService<Application.Printers.Repositories.IPrintersRepository>().Initialize();
        _litePrint.PrinterEvent += _litePrint_PrinterEvent;
        return Task.CompletedTask;
    }

    /// <summary>
    /// This is an async void event handler, so every failure is caught and logged here instead of
    /// reaching the event raiser.
    /// </summary>
    private async void _litePrint_PrinterEvent(global::LitePrint.Models.PrinterEventArgs printerEventArgs)
    {
        try
        {
            using var scope = _services.CreateScope();
            var cache = scope.ServiceProvider.GetRequiredService<IListCache<Printer>>();
            var mediator = scope.ServiceProvider.GetRequiredService<IMediator>();
            var comparer = scope.ServiceProvider.GetRequiredService<IEqualityComparer<List<Printer>>>();
            var printers = printerEventArgs.PrinterInfoModels
                                           .Select(PrinterMapper.Map)
                                           .ToList();

            // printersList is a copy taken before cache.Set replaces the contents, and it is used
            // for the per-printer checks below.
            var printersList = cache
                                    .Get()
                                    .ToList();
            var lastCache = cache
                                    .Get();

            cache.Set(printers);

            // A printer counts as new when its (SerialNumber, MediaTypeValue) pair was missing
            // from the previous list, so a known printer whose media type changes is announced
            // again. For example, a previous entry (S1, 2) and a current entry (S1, 3) publish
            // PrinterAddedEvent for S1.
            var newlyDiscoveredPrinters = printers.ExceptBy(lastCache.Select(x => (x.SerialNumber, x.MediaTypeValue)), x => (x.SerialNumber, x.MediaTypeValue)).ToList();
            foreach (var printer in newlyDiscoveredPrinters)
            {
                await mediator.Publish(new PrinterAddedEvent(printer));
            }

            // The resolved list comparer is order-sensitive, so a report that only reorders
            // printers also counts as a change.
            if (!comparer.Equals(lastCache, printers))
            {
                await mediator.Publish(new PrinterListChangedEvent(printers));
            }

            //update printer settings when a printer is found, goes offline or comes back, or the paper type changed
            foreach (var printer in printers)
            {
                // Printers that vanished from the report are not visited, because the loop runs
                // over the new list.
                var cachedPrinter = printersList
                                        .FirstOrDefault(x => x.SerialNumber == printer.SerialNumber);

                // Offline is compared as a yes/no flag, so a move between two statuses that are
                // both not offline does not trigger an update.
                if (cachedPrinter == null || printer.PaperTypeValue != cachedPrinter.PaperTypeValue
                    || (printer.Status == nameof(PrinterStatus.STATUS_OFFLINE)) != (cachedPrinter.Status == nameof(PrinterStatus.STATUS_OFFLINE)))
                {
                    await mediator.Send(new UpdatePrinterSettingsCommand());
                    // Returning after the first trigger means at most one
                    // UpdatePrinterSettingsCommand is sent per report.
                    return;
                }
            }
        }
        catch (Exception e)
        {
            _logger.LogError(e, "Printer event handling failed");
        }
    }

    public Task StopAsync(CancellationToken cancellationToken)
    {
        _litePrint.PrinterEvent -= _litePrint_PrinterEvent;
        return Task.CompletedTask;
    }
}
