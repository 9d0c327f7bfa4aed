using HotFolderPrint.Application;
using HotFolderPrint.Application.FileSystem;
using HotFolderPrint.Application.Printers.Repositories;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;

namespace HotFolderPrint.Adapters.HostSystem.Print;

public sealed class PrintDirectoriesHostedService : BackgroundService
{
    public PrintDirectoriesHostedService(IServiceProvider serviceProvider, IEulaAcceptanceService eulaAcceptance)
    {
        _serviceProvider = serviceProvider;
        _eulaAcceptance = eulaAcceptance;
    }

    protected override async Task ExecuteAsync(CancellationToken cancellationToken)
    {
        var firstRun = true; 

        _timer = new PeriodicTimer(TimeSpan.FromSeconds(10));

        while (firstRun || await _timer.WaitForNextTickAsync(cancellationToken))
        {
            firstRun = false;

            using var scope = _serviceProvider.CreateScope();

            var appSettings = await scope.ServiceProvider.GetRequiredService<Application.Settings.IApplicationSettingsRepository>()
                .GetAsync();

            // Skip if EULA not yet accepted or no hot folder set — but keep polling so we start once the user accepts/sets one
            if (_eulaAcceptance.RequiresEulaAcceptance && !appSettings.AcceptedEula || string.IsNullOrEmpty(appSettings.HotFolderPrintDirectory))
            {
                continue;
            }

            var printerSettingsRepository = scope.ServiceProvider.GetRequiredService<IPrinterSettingsRepository>();
            var printersRepository = scope.ServiceProvider.GetRequiredService<IPrintersRepository>();
            var fileSystemRepository = scope.ServiceProvider.GetRequiredService<IFileSystemRepository>();

            var settings = await printerSettingsRepository.GetAllPrinterSettingsAsync();
            var printerSizes = printersRepository.GetAvailablePrintSizes();

            var sizes = printerSizes.SelectMany(x => x.PrintSizes.Select(printSize => printSize.Size)).Distinct().ToList();

            fileSystemRepository.UpdateDirectories(appSettings.HotFolderPrintDirectory, sizes);

            foreach (var size in sizes)
            {
                //1) get all serial numbers with this size
                var serialNumbers = printerSizes.Where(x => x.PrintSizes.Any(x => x.Size == size)).Select(x => x.SerialNumber).ToList();

                //2) any printer settings with that serial number
                if (serialNumbers.Count > 0)
                {
                    var sizeDirectory = Path.Combine(appSettings.HotFolderPrintDirectory, size);

                    var startSubDirectories = settings.Where(x => serialNumbers.Contains(x.SerialNumber))
                    .Select(x => x.DisplayName).ToList();

                    fileSystemRepository.UpdateDirectories(sizeDirectory, startSubDirectories);
                }
            }
        }
    }

    public override void Dispose()
    {
        _timer?.Dispose();
        base.Dispose();
    }

    private readonly IServiceProvider _serviceProvider;
    private readonly IEulaAcceptanceService _eulaAcceptance;
    private PeriodicTimer _timer;
}
