using HotFolderPrint.Adapters.HostSystem.DependencyInjection;
using HotFolderPrint.Adapters.LitePrint.DependencyInjection;
using HotFolderPrint.Adapters.Sqlite.DependencyInjection;
using HotFolderPrint.Adapters.Web.DependencyInjection;
using HotFolderPrint.Web.Api.V3_0.DependencyInjection;
using HotFolderPrint.Application;
using HotFolderPrint.Application.Borders;
using HotFolderPrint.Application.Borders.UseCases;
using HotFolderPrint.Application.DependencyInjection;
using HotFolderPrint.Application.FileSystem;
using HotFolderPrint.Application.Metrics;
using HotFolderPrint.Application.PartyPrint.PrinterCapabilities;
using HotFolderPrint.Application.Print;
using HotFolderPrint.Application.Printers;
using HotFolderPrint.Application.Printers.List;
using HotFolderPrint.Application.Printers.Repositories;
using HotFolderPrint.Application.Printers.UseCases.UpdatePrinterSettings;
using HotFolderPrint.Application.Settings;
using HotFolderPrint.Maui.LifeCycles.StartupTasks;
using HotFolderPrint.Maui.ResourceCenter.Eula;
using HotFolderPrint.Tests.Application;
using IXVONO.Images;
using IXVONO.Pi.DeviceInfo;
using MediatR;
using System.Reactive.Linq;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;

namespace HotFolderPrint.Tests.Adapters;

// LitePrint's resource folder, the stand-in printer and the caches are per process
[CollectionDefinition(nameof(LitePrintAdapterTests), DisableParallelization = true)]
public class LitePrintAdapterCollection;

// The program's registration on a temporary base folder and database, with the stand-in printer (one DS620, 4x6 media)
[Collection(nameof(LitePrintAdapterTests))]
public sealed class LitePrintAdapterTests : IAsyncLifetime
{
    private readonly string _dir = Directory.CreateTempSubdirectory().FullName;
    private ServiceProvider _sp = null!;
    private T Get<T>() where T : notnull => _sp.CreateScope().ServiceProvider.GetRequiredService<T>();

    public async Task InitializeAsync()
    {
        _sp = new ServiceCollection().AddLogging().AddSingleton(new FileSystemConfiguration(_dir))
            .AddSingleton<IEulaAcceptanceService>(new EulaAcceptanceService(true)).AddSingleton(Fake<IUiNotifier>.Make().Proxy)
            .AddSingleton(Fake<IDeviceInfoService>.Make().Proxy).AddApplication().AddSqliteAdapter($"Data Source={_dir}/hfp.db;Pooling=False")
            .AddHostSystemAdapter().AddLitePrintAdapter()
            // party print is registered too (its handlers follow the printer list), with no server at this address
            .AddHotFolderPrintWeb(new Uri("http://127.0.0.1:9/"), 1).AddWebAdapter(new Uri("http://127.0.0.1:9/")).BuildServiceProvider();
        await ActivatorUtilities.CreateInstance<CreateSystemFilesStartupTask>(_sp).RunAsync();
        await ActivatorUtilities.CreateInstance<InitializeDatabaseStartupTask>(_sp).RunAsync();
        _sp.GetRequiredService<IListCache<Printer>>().Set([]);
        foreach (var service in _sp.GetServices<IHostedService>()) await service.StartAsync(default);
    }

    public async Task DisposeAsync()
    {
        StandInPrinters.Set(StandInPrinters.Default);
        foreach (var service in _sp.GetServices<IHostedService>()) await service.StopAsync(default);
        await Task.Delay(500); // handlers under way
        await _sp.DisposeAsync();
        Directory.Delete(_dir, true);
    }

    private static async Task<T> Until<T>(Func<Task<T?>> get)
    {
        for (var i = 0; i < 150; i++, await Task.Delay(200))
            if (await get() is { } value && value is not false) return value;
        throw new TimeoutException();
    }

    private async Task<string> HotFolder()
    {
        var s = await Get<IApplicationSettingsRepository>().GetAsync();
        s.AcceptEula();
        (s.HotFolderPrintDirectory, s.ArchiveImages) = ($"{_dir}/hot", true);
        await Get<IMediator>().Send(new SetApplicationSettingsCommand(s));
        var dir = $"{_dir}/hot/s4x6/DS620";
        return await Until(() => Task.FromResult(Directory.Exists(dir) ? dir : null));
    }

    private Task<MetricsModel> Metrics() => Until(async () => (await Get<IMetricsRepository>().FetchAsync(5)).SingleOrDefault());

    [Fact]
    public async Task A_new_printer_gets_default_settings_a_status_line_and_a_place_in_the_list()
    {
        var settings = await Until(() => Get<IPrinterSettingsRepository>().GetPrinterSettingsAsync("STANDIN1"));
        Assert.Equal(("DS620", "DS620", "Glossy", "NONE", "input.icm"), (settings.PrinterType, settings.DisplayName, settings.Overcoat, settings.PartialMatte, Path.GetFileName(settings.IcmFile)));
        var printer = await Until(async () => (await Get<PrintersListService>().Printers.FirstAsync()).SingleOrDefault());
        Assert.Equal(("DS620", "STANDIN1", "STATUS_OK"), (printer.Name, printer.SerialNumber, printer.Status));
        var log = $"{_dir}/Logs/printer_status.txt";
        Assert.Contains("STANDIN1", await Until(async () => File.Exists(log) ? await File.ReadAllTextAsync(log) : null));
    }

    [Fact]
    public async Task Printers_plugged_in_changed_and_unplugged_are_followed_by_the_list_and_the_hot_folder()
    {
        await HotFolder();
        PrinterModel Listed(List<PrinterModel> printers, string serialNumber) => printers.Single(x => x.SerialNumber == serialNumber);
        Task<List<PrinterModel>> Until(Func<List<PrinterModel>, bool> ok) => LitePrintAdapterTests.Until(async () =>
            await Get<PrintersListService>().Printers.FirstAsync() is var p && p.Count == 2 && ok(p) ? p : null);

        StandInPrinters.Set($"{StandInPrinters.Default};40:510:100:0");
        Assert.Equal("STATUS_OK", Listed(await Until(_ => true), "STANDIN2").Status);
        await LitePrintAdapterTests.Until(() => Task.FromResult(Directory.Exists($"{_dir}/hot/s8x12_Duplex/DS820DX")));
        Assert.Contains("STANDIN2", PrinterAdded.SerialNumbers);
        PrinterAdded.SerialNumbers.Clear();

        StandInPrinters.Set("20:150:399:1100;40:510:100:0"); // paper end, one print fewer left: no new printer
        await Until(p => Listed(p, "STANDIN1").Status == "STATUS_PAPEROUT");
        Assert.Empty(PrinterAdded.SerialNumbers);

        StandInPrinters.Set(StandInPrinters.Default); // the DS820DX unplugged: listed offline, its folders gone
        await Until(p => Listed(p, "STANDIN2").Status == "STATUS_OFFLINE" && Listed(p, "STANDIN1").Status == "STATUS_OK");
        await LitePrintAdapterTests.Until(() => Task.FromResult(!Directory.Exists($"{_dir}/hot/s8x12_Duplex")));
        Assert.True(Directory.Exists($"{_dir}/hot/s4x6/DS620"));
    }

    [Fact]
    public void A_finishing_printer_is_reported_to_party_print_as_finishing() =>
        Assert.Equal("Finishing", Get<IPrinterCapabilitiesRepository>().GetStatusString("STATUS_FINISHING"));

    [Fact]
    public async Task A_hot_folder_image_prints_with_the_selected_border_then_is_archived_removed_and_counted()
    {
        await Get<IMediator>().Send(new SelectBorderGroupCommand((await Get<IBorderRepository>().ListGroupsAsync("s4x6")).Single(g => g.Name == "Classic")));
        var file = $"{await HotFolder()}/photo.jpg";
        await Get<IMediator>().Send(new UpdatePrinterSettingsCommand()); // as saving printer settings does
        using (var image = Get<IImageFactory>().Create(Enumerable.Repeat<byte[]>([0, 0, 255], 900 * 600).SelectMany(x => x).ToArray(), 900, 600, PixelFormat.Bgr24))
            image.SaveAsJpeg($"{_dir}/red.jpg");
        File.Move($"{_dir}/red.jpg", file);

        var metrics = await Metrics();
        Assert.Equal(("NotifyJobCompleted", "s4x6", "s4x6_Classic_h.png", "Folder"), (metrics.PrintStatus, metrics.PrintSize, metrics.Border, metrics.InputSource));
        Assert.False(File.Exists(file));
        Assert.True(File.Exists($"{_dir}/Archives/s4x6/photo.jpg"));

        var page = Directory.GetFiles(Environment.GetEnvironmentVariable("LITEPRINT_OUTPUT_DIR") ?? "/tmp/liteprint-pages", $"STANDIN1-{Environment.ProcessId}-*").MaxBy(File.GetLastWriteTimeUtc)!;
        Assert.Equal("1844 1240", File.ReadLines(page).ElementAt(2));
        var row = File.ReadAllBytes(page).AsSpan()[^(620 * 1844 * 3)..]; // middle row: red photo, dark border
        Assert.True(row.Slice(922 * 3, 3) is [> 200, < 50, < 50] && row.Slice(20 * 3, 3) is [< 80, < 80, < 80]);
    }

    [Fact]
    public async Task An_unreadable_image_fails_and_a_size_no_printer_has_stays_unprinted()
    {
        var file = $"{await HotFolder()}/broken.jpg";
        File.WriteAllText(file, "not an image");
        Assert.Equal("NotifyJobCanceledWithError", (await Metrics()).PrintStatus);
        Assert.False(File.Exists(file));

        var other = Directory.CreateDirectory($"{_dir}/other/s8x10/DS620").FullName + "/photo.jpg";
        File.WriteAllText(other, "x");
        await Get<IPrintRepository>().Print([other], new ColorSettings());
        await Until(() => Task.FromResult(Get<IListCache<PrintModel>>().Get().Any(x => x.ImageFilename == other && x.Status == "Failed")));
        Assert.True(File.Exists(other));
    }
}

// Records the printers announced as added (AddApplication registers the handlers of every loaded assembly)
public sealed class PrinterAdded : INotificationHandler<PrinterAddedEvent>
{
    public static readonly List<string> SerialNumbers = [];

    public Task Handle(PrinterAddedEvent notification, CancellationToken cancellationToken)
    {
        lock (SerialNumbers) SerialNumbers.Add(notification.Printer.SerialNumber);
        return Task.CompletedTask;
    }
}
