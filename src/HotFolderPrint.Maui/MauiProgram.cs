using HotFolderPrint.Adapters.HostSystem.DependencyInjection;
using HotFolderPrint.Adapters.LitePrint.DependencyInjection;
using HotFolderPrint.Adapters.Shield.DependencyInjection;
using HotFolderPrint.Adapters.Sqlite.DependencyInjection;
using HotFolderPrint.Adapters.Web;
using HotFolderPrint.Adapters.Web.DependencyInjection;
using HotFolderPrint.Application;
using HotFolderPrint.Application.DependencyInjection;
using HotFolderPrint.Application.FileSystem;
using HotFolderPrint.Application.LifeCycles;
using HotFolderPrint.Maui.Initialization;
using HotFolderPrint.Maui.LifeCycles;
using HotFolderPrint.Maui.LifeCycles.Closing;
using HotFolderPrint.Maui.LifeCycles.StartupTasks;
using HotFolderPrint.Maui.Notifications;
using HotFolderPrint.Maui.ResourceCenter.Eula;
using HotFolderPrint.Maui.Services;
using HotFolderPrint.Maui.Shared;
using HotFolderPrint.Maui.Shared.PdfViewer;
using HotFolderPrint.Web.Api.V3_0.DependencyInjection;
using IXVONO.Images.DependencyInjection;
using IXVONO.Pi.DeviceInfo;
using IXVONO.Pi.Processing;
using LukeMauiFilePicker;
using Microsoft.Extensions.FileProviders;
using MudBlazor.Services;

namespace HotFolderPrint.Maui;

public static class MauiProgram
{
    public static WebApplication CreateMauiApp(string[] args)
    {
        var builder = WebApplication.CreateBuilder(args);
        builder.WebHost.UseStaticWebAssets();
        builder.Services.AddRazorComponents().AddInteractiveServerComponents();
        AddHotFolderPrint(builder.Services, builder.Configuration);

        var app = builder.Build();
        // PrimeFlex and PDF.js from npm (package.json), installed by the build
        app.UseStaticFiles(new StaticFileOptions { FileProvider = new PhysicalFileProvider(Path.Combine(app.Environment.ContentRootPath, "node_modules")), RequestPath = "/lib" });
        app.UseAntiforgery();
        app.MapStaticAssets();
        app.MapRazorComponents<App>().AddInteractiveServerRenderMode();
        return app;
    }

    // Every part of the program; the tests register through it too.
    public static IServiceCollection AddHotFolderPrint(IServiceCollection services, IConfiguration config)
    {
        var basePath = config["HotFolderPrint:BasePath"];
        if (string.IsNullOrEmpty(basePath))
            basePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "HotFolderPrint");

        // First, so that the start-up tasks run before the other hosted services start (and teardown after they stop).
        services.AddHostedService<LifeCycleHostedService>();

        services.AddMudServices();
        services.AddLocalization();

        services.AddSingleton(new FileSystemConfiguration(basePath));
        services.AddSingleton<IEulaAcceptanceService>(new EulaAcceptanceService(true));
        services.AddSingleton<IProcessService, ProcessService>();
        services.AddSingleton<IDeviceInfoService, DeviceInfoServiceLinux>();
        services.AddIxvonoImages(ImageWrapper.ImageMagick, ServiceLifetime.Singleton);

        services.AddApplication();
        services.AddSqliteAdapter($"Data Source={Path.Combine(basePath, Directories.Data, "HotFolderPrint.db")}");
        services.AddHostSystemAdapter();
        services.AddLitePrintAdapter();
        services.AddUpdateAdapter(config);
        var serviceUri = new Uri(config["HotFolderPrintWeb:ServiceUri"]!);
        services.AddWebAdapter(serviceUri);
        services.AddHotFolderPrintWeb(serviceUri, 5);

        services.AddSingleton<IDroppedFilesBus, DroppedFilesBus>();
        services.AddScoped<DroppableZones>();
        services.AddScoped<JSInterop>();
        services.AddScoped<PdfViewerJsInterop>();
        services.AddTransient<FilePickerOption>();
        services.AddFilePicker();
        services.AddSingleton<IUiNotifier, UiNotifier>();
        services.AddSingleton<IApplicationService, ApplicationService>();
        services.AddSingleton<ITokenCache, TokenCache>();
        services.AddSingleton<InitializationService>();

        services.AddTransient<IStartupTask, CreateLocalFoldersStartupTask>();
        services.AddTransient<IStartupTask, CreateSystemFilesStartupTask>();
        services.AddTransient<IStartupTask, InitializeDatabaseStartupTask>();
        services.AddTransient<IStartupTask, EnsureDatabaseIntegrityStartupTask>();
        services.AddTransient<IStartupTask, LogEnvironmentStartupTask>();
        services.AddTransient<IStartupTask, PartyPrintStartupTask>();
        services.AddTransient<ITeardownTask, StagingFolderCleanupTeardownTask>();

        return services;
    }
}
