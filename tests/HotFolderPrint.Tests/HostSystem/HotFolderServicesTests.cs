using HotFolderPrint.Adapters.HostSystem.DependencyInjection;
using HotFolderPrint.Application;
using HotFolderPrint.Application.Print;
using HotFolderPrint.Application.Printers;
using HotFolderPrint.Application.Printers.Repositories;
using HotFolderPrint.Application.Settings;
using HotFolderPrint.Tests.Application;
using HotFolderPrint.Tests.Sqlite;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;

namespace HotFolderPrint.Tests.HostSystem;

public sealed class HotFolderServicesTests : IDisposable
{
    private readonly string _dir = Directory.CreateTempSubdirectory().FullName;

    public void Dispose() => Directory.Delete(_dir, true);

    [Fact]
    public async Task Services_start_at_once_take_up_the_hot_folder_when_set_and_print_only_its_images()
    {
        var eula = Fake<IEulaAcceptanceService>.Make((m, a) => false);
        var printed = new TaskCompletionSource<List<string>>(TaskCreationOptions.RunContinuationsAsynchronously);
        var sp = SqliteAdapterTests.Build(_dir, s => s.AddSingleton(eula.Proxy)
            .AddSingleton(Fake<IPrintersRepository>.Make((m, a) => new List<PrinterPrintSize> { new("DS620", "S1", [new PrintSize("s4x6", 0, 0)]) }).Proxy)
            .AddSingleton(Fake<IPrintRepository>.Make((m, a) => a[0] is List<string> { Count: > 0 } files ? printed.TrySetResult(files) : null).Proxy));
        await sp.GetRequiredService<IPrinterSettingsRepository>().CreateAsync("S1", "DS620", "Desk", "", "", false, "", false, false, "");
        var services = sp.GetServices<IHostedService>().ToList();
        foreach (var service in services)
            await service.StartAsync(default).WaitAsync(TimeSpan.FromSeconds(5));

        // the first tick finds no hot folder; the next one takes up the folder set meanwhile
        for (var i = 0; i < 50 && eula.Fake.Calls.Count == 0; i++) await Task.Delay(100);
        var settings = sp.GetRequiredService<IApplicationSettingsRepository>();
        var app = await settings.GetAsync();
        app.HotFolderPrintDirectory = $"{_dir}/hot";
        await settings.UpdateAsync(app);
        var printer = $"{_dir}/hot/s4x6/Desk";
        for (var i = 0; i < 150 && !Directory.Exists(printer); i++) await Task.Delay(100);

        foreach (var name in new[] { "noext", "b.txt", "a.jpg" }) File.WriteAllText($"{printer}/{name}", "x");
        Assert.Equal([$"{printer}/a.jpg"], await printed.Task.WaitAsync(TimeSpan.FromSeconds(10)));
        foreach (var service in services) await service.StopAsync(default);
    }

    [Fact]
    public void A_list_the_cache_returned_keeps_its_items_after_Set()
    {
        var cache = new ServiceCollection().AddHostSystemAdapter().BuildServiceProvider().GetRequiredService<IListCache<string>>();
        cache.Set(["a"]);
        var last = cache.Get();
        cache.Set(["b"]);
        Assert.Equal(["a"], last);
        Assert.Equal(["b"], cache.Get());
    }
}
