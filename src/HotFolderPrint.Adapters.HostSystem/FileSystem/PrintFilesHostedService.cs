using HotFolderPrint.Application;
using HotFolderPrint.Application.FileSystem;
using HotFolderPrint.Application.Print;
using HotFolderPrint.Application.Settings;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;

namespace HotFolderPrint.Adapters.HostSystem.FileSystem;

// Wait for print directories to be prepared before scanning
[DependsOn(typeof(Print.PrintDirectoriesHostedService))]
public sealed class PrintFilesHostedService : BackgroundService
{
    public PrintFilesHostedService(IServiceProvider serviceProvider)
    {
        _serviceProvider = serviceProvider;
        _timer = new PeriodicTimer(TimeSpan.FromSeconds(1));
    }

    protected override async Task ExecuteAsync(CancellationToken cancellationToken)
    {
        while (await _timer.WaitForNextTickAsync(cancellationToken))
        {
            using var scope = _serviceProvider.CreateScope();

            var configFiles = scope.ServiceProvider.GetRequiredService<IConfigFilesRepository>();
            var fileSystem = scope.ServiceProvider.GetRequiredService<IFileSystemRepository>();
            var print = scope.ServiceProvider.GetRequiredService<IPrintRepository>();

            var colorSettingsRepository = scope.ServiceProvider.GetRequiredService<IColorSettingsRepository>();
            ColorSettings colorSettings = await colorSettingsRepository.GetAsync();

            // Get current settings
            var applicationSettingsRepository = scope.ServiceProvider.GetRequiredService<IApplicationSettingsRepository>();
            var appSettings = await applicationSettingsRepository.GetAsync();

            // Get all the files
            var filesToPrint = fileSystem.GetAllFiles(appSettings.HotFolderPrintDirectory, configFiles.GetImageFileTypes());

            await print.Print(filesToPrint, colorSettings);
        }
    }

    public override void Dispose()
    {
        _timer.Dispose();
        base.Dispose();
    }

    private readonly IServiceProvider _serviceProvider;
    private PeriodicTimer _timer;

}
