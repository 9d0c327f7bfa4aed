using HotFolderPrint.Application;
using HotFolderPrint.Maui;
using HotFolderPrint.Maui.Initialization;
using HotFolderPrint.Maui.LifeCycles;
using MediatR;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;

namespace HotFolderPrint.Tests.Host;

public class StartTests
{
    private static WebApplication Build(string basePath, out IServiceCollection services)
    {
        var builder = WebApplication.CreateBuilder([$"--HotFolderPrint:BasePath={basePath}"]);
        builder.Services.AddRazorComponents().AddInteractiveServerComponents();
        services = MauiProgram.AddHotFolderPrint(builder.Services, builder.Configuration);
        return builder.Build();
    }

    private static string NewBase() => Directory.CreateTempSubdirectory("hfp-host-").FullName;

    [Fact]
    public async Task Registration_resolves_every_service_and_hosted_service()
    {
        await using var app = Build(NewBase(), out var services);
        await using var scope = app.Services.CreateAsyncScope();

        foreach (var d in services.Where(d => !d.IsKeyedService && !d.ServiceType.IsGenericTypeDefinition &&
            (d.ServiceType == typeof(IHostedService) || (d.ImplementationType ?? d.ServiceType).Namespace?.StartsWith("HotFolderPrint") == true)))
            Assert.NotEmpty(scope.ServiceProvider.GetServices(d.ServiceType));
    }

    [Fact]
    public async Task Standup_on_a_fresh_base_folder_creates_folders_database_and_Res_files()
    {
        var basePath = NewBase();
        using var app = Build(basePath, out _);

        await app.Services.GetRequiredService<IMediator>().Send(new StandupApplication());

        var initialization = app.Services.GetRequiredService<InitializationService>();
        Assert.Null(initialization.Error);
        Assert.True(initialization.Complete);
        Assert.True(Directory.Exists(Path.Combine(basePath, "Prints")));
        Assert.True(File.Exists(Path.Combine(basePath, "Res", "Data", "HotFolderPrint.db")));
        Assert.True(File.Exists(Path.Combine(basePath, "Res", "Eula", "Eula_en.pdf")));
    }

    [Fact]
    public async Task A_failing_startup_task_reaches_InitializationService()
    {
        var basePath = Path.Combine(NewBase(), "file");
        File.WriteAllText(basePath, "not a folder");
        using var app = Build(basePath, out _);

        await app.Services.GetRequiredService<IMediator>().Send(new StandupApplication());

        var initialization = app.Services.GetRequiredService<InitializationService>();
        Assert.NotNull(initialization.Error);
        Assert.False(initialization.Complete);
    }

    [Fact]
    public async Task Teardown_empties_Staging()
    {
        var basePath = NewBase();
        var staged = Path.Combine(basePath, "Staging", "photo.jpg");
        Directory.CreateDirectory(Path.GetDirectoryName(staged)!);
        File.WriteAllText(staged, "x");
        using var app = Build(basePath, out _);

        await app.Services.GetRequiredService<IMediator>().Send(new TeardownApplicationCommand());

        Assert.Empty(Directory.GetFiles(Path.Combine(basePath, "Staging")));
    }

    [Fact]
    public void UiNotifier_turns_a_key_into_its_text()
    {
        using var app = Build(NewBase(), out _);
        var notifier = app.Services.GetRequiredService<IUiNotifier>();
        string? shown = null;
        notifier.OnErrorNotification += message => shown = message;

        notifier.NotifyError("InvalidPrintSize", "s4x6");

        Assert.Equal("No printer can print the size s4x6.", shown);
    }
}
