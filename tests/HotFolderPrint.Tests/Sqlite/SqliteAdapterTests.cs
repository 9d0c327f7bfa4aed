using HotFolderPrint.Adapters.HostSystem.DependencyInjection;
using HotFolderPrint.Adapters.Sqlite.DependencyInjection;
using HotFolderPrint.Application;
using HotFolderPrint.Application.Borders;
using HotFolderPrint.Application.Borders.UseCases;
using HotFolderPrint.Application.Common;
using HotFolderPrint.Application.DependencyInjection;
using HotFolderPrint.Application.FileSystem;
using HotFolderPrint.Application.Metrics;
using HotFolderPrint.Application.PartialMattes;
using HotFolderPrint.Application.PartialMattes.UseCases;
using HotFolderPrint.Application.PartyPrint.Settings;
using HotFolderPrint.Application.Printers.Repositories;
using HotFolderPrint.Application.Printers.Settings;
using HotFolderPrint.Application.Settings;
using HotFolderPrint.Maui.LifeCycles.StartupTasks;
using HotFolderPrint.Tests.Application;
using MediatR;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;

namespace HotFolderPrint.Tests.Sqlite;

// The adapters as registered by the program, on a temporary folder, after InitializeDatabaseStartupTask.
public sealed class SqliteAdapterTests : IDisposable
{
    private readonly string _dir = Directory.CreateTempSubdirectory().FullName;
    private IServiceProvider _sp;
    private T Get<T>() where T : notnull => _sp.GetRequiredService<T>();
    public SqliteAdapterTests() => _sp = Build(_dir);
    public void Dispose() => Directory.Delete(_dir, true);

    internal static IServiceProvider Build(string dir, Action<IServiceCollection>? add = null)
    {
        var services = new ServiceCollection().AddApplication().AddHostSystemAdapter().AddSqliteAdapter($"Data Source={dir}/hfp.db;Pooling=False")
            .AddSingleton(typeof(ILogger<>), typeof(NullLogger<>)).AddSingleton(new FileSystemConfiguration(dir)).AddSingleton(Fake<IPrintersRepository>.Make().Proxy);
        add?.Invoke(services);
        var sp = services.BuildServiceProvider().CreateScope().ServiceProvider;
        Task.Run(ActivatorUtilities.CreateInstance<InitializeDatabaseStartupTask>(sp).RunAsync).Wait();
        return sp;
    }

    [Fact]
    public async Task Database_is_seeded_from_Res_and_icm_paths_are_repaired()
    {
        Directory.CreateDirectory($"{_dir}/Res/Borders/Wedding");
        foreach (var f in new[] { "Borders/General/s3P5x5_2_Stars_s.jpg", "Borders/Birthday/s4x6_Cake_h.jpg", "Borders/Birthday/s4x6_Cake_v.jpg", "PartialMattes/s8x8_dnplogo_s.jpg" })
            File.WriteAllText(Directory.CreateDirectory(Path.GetDirectoryName($"{_dir}/Res/{f}")!) + "/" + Path.GetFileName(f), "");
        _sp = Build(_dir);

        var borders = Get<IBorderRepository>();
        var stars = Assert.Single(await borders.ListGroupsAsync("s3P5x5_2"));
        Assert.Equal(("Stars", ImageOrientation.Square), (stars.Name, stars.Borders.Single().Orientation));
        Assert.Equal([ImageOrientation.Portrait, ImageOrientation.Landscape], (await borders.ListGroupsAsync("s4x6")).Single().Borders.Select(b => b.Orientation).Order());
        Assert.Single(await Get<IPartialMatteRepository>().ListGroupsAsync("s8x8"));

        var printers = Get<IPrinterSettingsRepository>();
        await printers.CreateAsync("S1", "DS620", "Desk", "./Res/ICM/a.icm", "", false, "", false, false, "");
        await Get<IDatabaseIntegrityService>().EnsureIntegrityAsync();
        Assert.Equal($"{_dir}/Res/ICM/a.icm", (await printers.GetPrinterSettingsAsync("S1")).IcmFile);
    }

    [Fact]
    public async Task Settings_round_trip()
    {
        var app = await Get<IApplicationSettingsRepository>().GetAsync();
        Assert.Equal((false, MeasurementUnit.Metric), (app.AcceptedEula, app.MeasurementUnit));
        app.AcceptEula();
        await Get<IApplicationSettingsRepository>().UpdateAsync(app);
        Assert.True((await Get<IApplicationSettingsRepository>().GetAsync()).AcceptedEula);
        using (var db = new Microsoft.Data.Sqlite.SqliteConnection($"Data Source={_dir}/hfp.db;Pooling=False"))
        {
            db.Open();
            new Microsoft.Data.Sqlite.SqliteCommand("DELETE FROM ApplicationSettings", db).ExecuteNonQuery();
        }
        app.HotFolderPrintDirectory = "/hot"; // saved while no row exists
        Assert.Equal("/hot", (await Get<IApplicationSettingsRepository>().UpdateAsync(app)).HotFolderPrintDirectory);
        Assert.Equal("/hot", (await Get<IApplicationSettingsRepository>().GetAsync()).HotFolderPrintDirectory);

        await Get<IColorSettingsRepository>().UpdateAsync(new ColorSettings { Red = 7 });
        Assert.Equal(7, (await Get<IColorSettingsRepository>().GetAsync()).Red);

        var party = Get<IPartyPrintSettingsRepository>();
        var id = (await party.GetAsync()).Identifier;
        await party.UpdateNodeAsync(Guid.Empty, "CODE", true);
        var p = await party.UpdateSettingsAsync(true, "/up");
        Assert.Equal((id, "CODE", true, "/up"), (p.Identifier, p.ActivationCode, p.PartyPrintEnable, p.UploadFolder));
    }

    [Fact]
    public async Task Printer_margins_are_added_then_updated_and_loaded_with_the_settings()
    {
        var printers = Get<IPrinterSettingsRepository>();
        await printers.CreateAsync("S1", "DS620", "Desk", "", "", false, "", false, false, "");
        foreach (var x in new[] { 1, 2 })
            await printers.UpdatePrintSizeMarginsAsync("S1", new PrintSizeMargins("s4x6") { XOffset = x });
        var m = Assert.Single((await printers.GetAllPrinterSettingsAsync()).Single().PrintSizeMargins);
        Assert.Equal(("s4x6", 2), (m.PrintSize, m.XOffset));
    }

    [Fact]
    public async Task Metrics_are_fetched_oldest_first_updated_and_deleted()
    {
        IMetricsRepository R() => Get<IMetricsRepository>();
        foreach (var day in new[] { 2, 1 })
            await R().AddAsync(new(Guid.NewGuid(), "Printed", new(2026, 1, day), default, false, 1, null, null, null, null, null, "HotFolder", null, null, null, 1));
        var oldest = Assert.Single(await R().FetchAsync(1));
        oldest.AddFailedSyncTry();
        await R().UpdateAsync(oldest);
        var all = await R().FetchAsync(5);
        Assert.Equal([(1, 2), (2, 1)], all.Select(x => (x.InputTime.Day, x.FailedSyncTries)));
        await R().DeleteAsync(all);
        Assert.Empty(await R().FetchAsync(5));
    }

    [Fact]
    public async Task Border_and_partial_matte_commands_add_select_one_per_size_and_delete()
    {
        var image = new Uri($"{_dir}/in.jpg");
        File.WriteAllText(image.LocalPath, "x");
        Directory.CreateDirectory($"{_dir}/Borders");
        Directory.CreateDirectory($"{_dir}/PartialMattes");
        var mediator = Get<IMediator>();
        Task<List<BorderGroup>> Borders() => Get<IBorderRepository>().ListGroupsAsync("s4x6");
        var mattes = Get<IPartialMatteRepository>();
        await mediator.Send(new AddBorderGroupCommand("A", "s4x6", square: image));
        await mediator.Send(new AddBorderGroupCommand("B", "s4x6", image, image));
        foreach (var name in new[] { "B", "A" })
            await mediator.Send(new SelectBorderGroupCommand((await Borders()).First(g => g.Name == name)));
        Assert.Equal(["A"], (await Borders()).Where(g => g.Selected).Select(g => g.Name));
        await mediator.Send(new DeleteBorderGroupCommand((await Borders()).First(g => g.Name == "A")));
        Assert.Equal(["B"], (await Borders()).Select(g => g.Name));

        await mediator.Send(new AddPartialMatteGroupCommand("Logo", "s8x8", square: image));
        var matte = Assert.Single(await mattes.ListGroupsAsync("s8x8"));
        await mediator.Send(new SelectPartialMatteGroupCommand(matte));
        Assert.Single(await mattes.GetAllSelectedAsync());
        await mediator.Send(new UnselectPartialMatteGroupCommand(matte));
        Assert.Empty(await mattes.GetAllSelectedAsync());
        await mediator.Send(new DeletePartialMatteGroupCommand(matte));
        Assert.Empty(await mattes.ListGroupsAsync("s8x8"));
    }
}
