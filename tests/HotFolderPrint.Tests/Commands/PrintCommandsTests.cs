using System.Reflection;
using System.Reactive.Linq;
using HotFolderPrint.Adapters.HostSystem.DependencyInjection;
using HotFolderPrint.Adapters.LitePrint.DependencyInjection;
using HotFolderPrint.Adapters.Sqlite.DependencyInjection;
using HotFolderPrint.Adapters.Web.DependencyInjection;
using HotFolderPrint.Application;
using HotFolderPrint.Application.Borders;
using HotFolderPrint.Application.Borders.UseCases;
using ImageOrientation = HotFolderPrint.Application.Common.ImageOrientation;
using HotFolderPrint.Application.DependencyInjection;
using HotFolderPrint.Application.FileSystem;
using HotFolderPrint.Application.FileSystem.UseCases.QRCodeTemplates;
using HotFolderPrint.Application.Metrics;
using HotFolderPrint.Application.PartialMattes;
using HotFolderPrint.Application.PartialMattes.DataAccess;
using HotFolderPrint.Application.PartialMattes.UseCases;
using HotFolderPrint.Application.PartyPrint.Fulfillments.UseCases.PrintQRCode;
using HotFolderPrint.Application.PartyPrint.Photos;
using HotFolderPrint.Application.PartyPrint.Settings;
using HotFolderPrint.Application.Print;
using HotFolderPrint.Application.Print.UseCases.TestPrint;
using HotFolderPrint.Application.Printers;
using HotFolderPrint.Application.Printers.List;
using HotFolderPrint.Application.Printers.Repositories;
using HotFolderPrint.Application.Printers.Settings;
using HotFolderPrint.Application.Printers.UseCases.SetPrinterSettings;
using HotFolderPrint.Application.Printers.UseCases.UpdatePrintSizeMargins;
using HotFolderPrint.Application.Settings;
using HotFolderPrint.Application.Settings.DataAccess;
using HotFolderPrint.Application.Settings.UseCases.DeleteOldHotFolderPrintDirectory;
using HotFolderPrint.Application.Settings.UseCases.ValidateDeleteHotFolderPrint;
using HotFolderPrint.Application.Settings.UseCases.ValidateHotfolderPrintDirectory;
using HotFolderPrint.Maui.LifeCycles.StartupTasks;
using HotFolderPrint.Maui.ResourceCenter.Eula;
using HotFolderPrint.Tests.Adapters;
using HotFolderPrint.Tests.Application;
using HotFolderPrint.Web.Api.V3_0.DependencyInjection;
using IXVONO.Images;
using IXVONO.Pi.DeviceInfo;
using LitePrint;
using LitePrint.Models;
using MediatR;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;

namespace HotFolderPrint.Tests.Commands;

// The application layer's requests through the program's registration, set up as in LitePrintAdapterTests (temporary
// base folder and database; the stand-in printer: one DS620 with 4x6 media, STANDIN1)
[Collection(nameof(LitePrintAdapterTests))]
public sealed class PrintCommandsTests : IAsyncLifetime
{
    private readonly string _dir = Directory.CreateTempSubdirectory("my prints ").FullName; // a space: paths stay paths
    private readonly List<string> _notes = []; // "NotifyError InvalidPrintSize"
    private ServiceProvider _sp = null!;
    private IServiceScope _scope = null!;
    private T Get<T>() where T : notnull => _scope.ServiceProvider.GetRequiredService<T>();
    private Task Send(IRequest request) => Get<IMediator>().Send(request);
    private Task<T> Send<T>(IRequest<T> request) => Get<IMediator>().Send(request);

    public async Task InitializeAsync()
    {
        var notifier = Fake<IUiNotifier>.Make((m, a) => { lock (_notes) _notes.Add($"{m.Name} {a[0]}"); return null; }).Proxy;
        _sp = new ServiceCollection().AddLogging().AddSingleton(new FileSystemConfiguration(_dir))
            .AddSingleton<IEulaAcceptanceService>(new EulaAcceptanceService(true)).AddSingleton(notifier)
            .AddSingleton(Fake<IDeviceInfoService>.Make().Proxy).AddApplication().AddSqliteAdapter($"Data Source={_dir}/hfp.db;Pooling=False")
            .AddHostSystemAdapter().AddLitePrintAdapter()
            .AddHotFolderPrintWeb(new Uri("http://127.0.0.1:9/"), 1).AddWebAdapter(new Uri("http://127.0.0.1:9/")).BuildServiceProvider();
        _scope = _sp.CreateScope();
        await ActivatorUtilities.CreateInstance<CreateLocalFoldersStartupTask>(_sp).RunAsync();
        await ActivatorUtilities.CreateInstance<CreateSystemFilesStartupTask>(_sp).RunAsync();
        await ActivatorUtilities.CreateInstance<InitializeDatabaseStartupTask>(_sp).RunAsync();
        _sp.GetRequiredService<IListCache<Printer>>().Set([]);
        foreach (var service in _sp.GetServices<IHostedService>()) await service.StartAsync(default);
        // the printer found: listed, its status saved, its sizes loaded and its settings handed to LitePrint
        await Until(async () => (await Get<PrintersListService>().Printers.FirstAsync()).Count == 1 && File.Exists($"{_dir}/Logs/printer_status.txt"));
        await Until(() => Task.FromResult(Lite<List<PrinterSettingsModel>?>("_printerSettingsModels")?.Count == 1));
    }

    public async Task DisposeAsync()
    {
        StandInPrinters.Set(StandInPrinters.Default);
        foreach (var service in _sp.GetServices<IHostedService>()) await service.StopAsync(default);
        await Task.Delay(500); // handlers under way
        _scope.Dispose();
        await _sp.DisposeAsync();
        Directory.Delete(_dir, true);
    }

    private static async Task<T> Until<T>(Func<Task<T?>> get)
    {
        for (var i = 0; i < 150; i++, await Task.Delay(200))
            if (await get() is { } value && value is not false) return value;
        throw new TimeoutException();
    }

    private T Lite<T>(string field) => (T)typeof(LitePrintService).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance)!.GetValue(Get<ILitePrintService>())!;
    private static string Out => Environment.GetEnvironmentVariable("LITEPRINT_OUTPUT_DIR") ?? "/tmp/liteprint-pages";
    private static string[] Pages() => Directory.Exists(Out) ? Directory.GetFiles(Out, $"STANDIN*-{Environment.ProcessId}-*") : [];

    // a red (or bgr) w x h jpeg
    private string Jpeg(string name, int w = 900, int h = 600, byte[]? bgr = null)
    {
        var file = Path.Combine(Directory.CreateDirectory($"{_dir}/in").FullName, name);
        using var image = Get<IImageFactory>().Create(Enumerable.Repeat(bgr ?? [0, 0, 255], w * h).SelectMany(x => x).ToArray(), w, h, PixelFormat.Bgr24);
        image.SaveAsJpeg(file);
        return file;
    }

    // sends the request, waits for the job's record (done), returns the new pages and the record
    private async Task<(string[] Pages, MetricsModel Metrics)> Printed(Func<Task> send)
    {
        var (before, records) = (Pages(), (await Get<IMetricsRepository>().FetchAsync(99)).Count);
        await send();
        var metrics = await Until(async () => (await Get<IMetricsRepository>().FetchAsync(99)).Skip(records).LastOrDefault());
        return (Pages().Except(before).OrderBy(x => int.Parse(Path.GetFileNameWithoutExtension(x).Split('-')[^1])).ToArray(), metrics);
    }

    private static string Comment(string page) => File.ReadLines(page).ElementAt(1);
    private static bool Red(string page, int x) => File.ReadAllBytes(page).AsSpan()[^(620 * 1844 * 3)..].Slice(x * 3, 3) is [> 200, < 50, < 50]; // middle row

    [Fact]
    public async Task Print_duplex_on_a_DS820DX_sends_the_front_then_the_back()
    {
        StandInPrinters.Set($"{StandInPrinters.Default};40:510:100:0");
        await Until(() => Task.FromResult(Lite<List<PrinterSettingsModel>?>("_printerSettingsModels")?.Count == 2));
        var (front, back) = (Jpeg("card_front.jpg", 800, 1200), Jpeg("card_back.jpg", 800, 1200, [255, 0, 0]));
        var (pages, metrics) = await Printed(() => Send(new PrintDuplexCommand(front, back, "s8x12_Duplex", 1, InputSource.UI, "STANDIN2", 0, 0)));
        Assert.Equal(("NotifyJobCompleted", "s8x12_Duplex"), (metrics.PrintStatus, metrics.PrintSize));
        Assert.Equal(2, pages.Length);
        Assert.True(pages.All(p => p.Contains("STANDIN2-") && File.ReadLines(p).ElementAt(2) == "2436 3636"));
        Assert.True(File.ReadAllBytes(pages[0])[^3..] is [> 200, < 50, < 50] && File.ReadAllBytes(pages[1])[^3..] is [< 50, < 50, > 200]); // red front, blue back
    }

    [Fact]
    public async Task Print_simplex_prints_with_the_border_of_its_orientation_and_archives_it_as_printed_unknown_sizes_are_refused()
    {
        var s = await Get<IApplicationSettingsRepository>().GetAsync();
        (s.ArchiveImages, s.ArchiveBorderImages) = (true, true);
        await Send(new SetApplicationSettingsCommand(s));
        await Send(new SelectBorderGroupCommand((await Get<IBorderRepository>().ListGroupsAsync("s4x6")).Single(g => g.Name == "Classic")));
        var photo = Jpeg("simplex.jpg", 600, 900);
        var (pages, metrics) = await Printed(() => Send(new PrintSimplexCommand(photo, "s4x6", 2, InputSource.UI, "STANDIN1")));
        Assert.Equal(("NotifyJobCompleted", "s4x6", "UI", "s4x6_Classic_v.png"), (metrics.PrintStatus, metrics.PrintSize, metrics.InputSource, metrics.Border));
        Assert.StartsWith("# qty=2 ", Comment(Assert.Single(pages)));
        using (var archived = Get<IImageFactory>().Create($"{_dir}/Archives/s4x6/simplex.jpg", PixelFormat.Rgb24)) // as printed: the border on it
            Assert.Equal((1240, 1844, false, true), (archived.Width, archived.Height, archived.GetImageData(PixelFormat.Rgb24) is [> 200, < 50, < 50, ..],
                archived.GetImageData(PixelFormat.Rgb24).AsSpan(3 * (922 * 1240 + 620), 3) is [> 200, < 50, < 50]));

        Assert.False(await Send(new PrintSimplexCommand(photo, "s8x10", 1, InputSource.UI, "STANDIN1")));
        await Send(new PrintDuplexCommand(photo, null, "s8x12_Duplex", 1, InputSource.UI, "STANDIN1", 0, 0));
        Assert.Contains("NotifyError InvalidPrintSize", _notes);
    }

    [Fact]
    public async Task Partial_matte_added_listed_selected_reaches_the_printer_and_is_deleted()
    {
        var state = Get<PartialMatteState>();
        List<PartialMatteGroup> groups = [];
        using var _ = state.PartialMatteGroups.Subscribe(g => groups = g);
        await Send(new AddPartialMatteGroupCommand("Logo", "s4x6", new Uri(Jpeg("h.jpg")), new Uri(Jpeg("v.jpg", 600, 900))));
        await Send(new ListPartialMatteGroupsCommand("s4x6"));
        Assert.Equal(["Frame", "Logo"], groups.Select(g => g.Name).Order());
        Assert.Contains("s4x6", (await state.PrintSizes.FirstAsync()).Select(x => x.Size));

        var logo = groups.Single(g => g.Name == "Logo");
        await Send(new SelectPartialMatteGroupCommand(logo));
        var photo = Jpeg("matte.jpg");
        var (pages, metrics) = await Printed(() => Send(new PrintSimplexCommand(photo, "s4x6", 1, InputSource.UI, "STANDIN1")));
        Assert.Equal(2, pages.Length); // the matte plane, then the photo
        Assert.Equal(Path.GetFileName(logo.PartialMattes.Single(x => x.Orientation == ImageOrientation.Landscape).FilePath.LocalPath), metrics.PartialMatte);

        await Send(new DeletePartialMatteGroupCommand(logo));
        Assert.Equal(["Frame"], groups.Select(g => g.Name));
        Assert.All(logo.PartialMattes, m => Assert.False(File.Exists(m.FilePath.LocalPath)));
    }

    [Fact]
    public async Task Printer_settings_margins_and_icm_files_are_stored_and_used_by_the_next_print()
    {
        Assert.Equal(["s2x6", "s4x6", "s4x2"], (await Get<PrintSizesService>().GetSimplexPrintSizes()).Select(x => x.PrintSize));
        var old = (await Get<IPrinterSettingsRepository>().GetPrinterSettingsAsync("STANDIN1"))!;
        await Send(new SetPrinterSettingsCommand(new PrinterSettings("STANDIN1", "DS620", "Desk", old.IcmFile, "Matte", false, "NONE", false, true, null, null)));
        await Send(new UpdatePrintSizeMarginsCommand("STANDIN1", new PrintSizeMargins("s4x6") { XOffset = 900 }));
        var stored = (await Get<IPrinterSettingsRepository>().GetPrinterSettingsAsync("STANDIN1"))!;
        Assert.Equal(("Desk", "Matte", 900), (stored.DisplayName, stored.Overcoat, stored.PrintSizeMargins.Single().XOffset));

        var photo = Jpeg("margins.jpg");
        var page = (await Printed(() => Send(new PrintSimplexCommand(photo, "s4x6", 1, InputSource.UI, "STANDIN1")))).Pages.Single();
        Assert.True(Comment(page).Contains(" overcoat=1 ") && Red(page, 1300) && !Red(page, 300)); // shifted right

        // the margins dialog: a test print of the layout shown
        var margins = Get<IPrintersRepository>().GetPrintSizes("STANDIN1").Single(x => x.PrintSize == "s4x6");
        margins.DisplayWidth = 900;
        photo = Jpeg("test.jpg");
        page = (await Printed(() => Send(new TestPrintCommand(photo, "s4x6", "STANDIN1", margins)))).Pages.Single();
        Assert.True(Red(page, 300) && !Red(page, 1300));

        // an ICM file imported, offered for its printer type, once; none for a type without ICM profiles
        string? added = null;
        using var _ = Get<PrinterSettingsAppStateService>().IcmFiles.Subscribe(f => added = f);
        foreach (var type in new[] { "DS620", "DS620", "QW410" })
            await Send(new CopyIcmFileCommand(type, "/somewhere/custom.icm", "icm", [1, 2, 3]));
        Assert.Equal($"{_dir}/Res/ICM/custom.icm", Path.GetFullPath(added!));
        Assert.Contains(added, Get<IPrintersConfigurationRepository>().GetPrinterIcmProfilesOptions("DS620"));
        Assert.Equal(["NotifySuccess SetPrinterSettingsSuccess", "NotifySuccess UpdatePrintSizeMarginsSuccess",
            "NotifySuccess AddedIcmFile", "NotifyError IcmFileExists", "NotifyError IcmFileError"], _notes);
    }

    [Fact]
    public async Task Application_settings_load_set_and_the_hot_folder_checks()
    {
        var published = new List<ApplicationSettings>();
        using var _ = Get<ApplicationSettingsState>().ApplicationSettings.Subscribe(published.Add);
        await Send(new LoadApplicationSettingsCommand());
        var s = Assert.Single(published);
        (s.MultiCutTimeout, s.HotFolderPrintDirectory) = (7, Directory.CreateDirectory($"{_dir}/hot").FullName); // a culture change: ApplicationTests
        await Send(new SetApplicationSettingsCommand(s));
        Assert.Equal((7, 7), (published[1].MultiCutTimeout, (await Get<IApplicationSettingsRepository>().GetAsync()).MultiCutTimeout));
        Assert.Equal(7, Lite<SettingsModel>("_settingsModel").MultiCutTimeout);

        await Get<IPartyPrintSettingsRepository>().UpdateSettingsAsync(true, $"{_dir}/up");
        Assert.False(await Send(new ValidateHotfolderPrintDirectoryCommand($"{_dir}/up/hot")));
        Assert.True(await Send(new ValidateHotfolderPrintDirectoryCommand($"{_dir}/hot")));
        Assert.True(await Send(new ValidateHotfolderPrintDirectoryCommand($"{_dir}/u"))); // a sibling, not the upload folder's parent

        File.Copy(Jpeg("left.jpg", 9, 6), $"{_dir}/hot/left.jpg");
        Assert.False(await Send(new ValidateDeleteHotFolderPrintCommand()));
        await Send(new DeleteOldHotFolderPrintDirectoryCommand($"{_dir}/hot"));
        Assert.False(Directory.Exists($"{_dir}/hot"));
    }

    [Fact]
    public async Task Photostrip_and_QR_code_page_from_the_shipped_template()
    {
        var strips = Get<IPhotostripService>();
        var size = strips.GetPhotostripPrintSize("s6x2")!;
        var photo = new PhotoModel { ImageFilename = Jpeg("strip.jpg", 600, 1800) };
        Assert.True(strips.CreatePhotostripImage(photo, size));
        using (var image = Get<IImageFactory>().Create(photo.ImageFilename))
            Assert.Equal(("s4x2", size.ImageHeight, size.ImageWidth), (size.Size, image.Width, image.Height)); // two strips side by side

        Assert.Null(await Send(new QRCodeTemplatesCommand("s2x6")));
        var (pages, _) = await Printed(() => Send(new FulfillmentsQRCodeCommand("http://guest.example/"))); // through QRCodeTemplatesCommand("s4x6")
        Assert.StartsWith("# qty=1 ", Comment(Assert.Single(pages)));
    }
}
