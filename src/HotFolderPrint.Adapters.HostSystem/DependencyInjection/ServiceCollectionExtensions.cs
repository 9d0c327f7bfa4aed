using HotFolderPrint.Adapters.HostSystem.FileSystem;
using HotFolderPrint.Adapters.HostSystem.Print;
using HotFolderPrint.Application;
using HotFolderPrint.Application.FileSystem;
using Microsoft.Extensions.DependencyInjection;

namespace HotFolderPrint.Adapters.HostSystem.DependencyInjection;

public static class ServiceCollectionExtensions
{
    /// <summary>
    /// Registers host system adapter services and hosted background services.
    /// </summary>
    public static IServiceCollection AddHostSystemAdapter(this IServiceCollection services)
    {
        services.AddTransient<IFileSystemRepository, FileSystemRepository>();
        services.AddTransient<IConfigFilesRepository, ConfigFilesRepository>();

        // Register print-related hosted services from host adapters
        services.AddHostedService<PrintDirectoriesHostedService>();
        services.AddHostedService<PrintFilesHostedService>();

        services.AddSingleton(typeof(IListCache<>), typeof(ListCache<>));

        return services;
    }
}
