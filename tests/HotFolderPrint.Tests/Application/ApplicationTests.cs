using System.Globalization;
using System.Reactive.Linq;
using HotFolderPrint.Application;
using HotFolderPrint.Application.Borders;
using HotFolderPrint.Application.Borders.DataAccess;
using HotFolderPrint.Application.Borders.UseCases;
using HotFolderPrint.Application.DependencyInjection;
using HotFolderPrint.Application.FileSystem;
using HotFolderPrint.Application.PartyPrint.Nodes;
using HotFolderPrint.Application.PartyPrint.PrinterCapabilities;
using HotFolderPrint.Application.PartyPrint.Settings;
using HotFolderPrint.Application.Printers;
using HotFolderPrint.Application.Printers.List;
using HotFolderPrint.Application.Printers.Repositories;
using HotFolderPrint.Application.Printers.Settings;
using HotFolderPrint.Application.Printers.UseCases.PrinterStatusChanged;
using HotFolderPrint.Application.Settings;
using MediatR;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;

namespace HotFolderPrint.Tests.Application;

[CollectionDefinition("Culture", DisableParallelization = true)]
public class CultureCollection { }

[Collection("Culture")]
public class ApplicationTests
{
    private static IServiceProvider Build(Action<IServiceCollection> add)
    {
        var services = new ServiceCollection().AddApplication();
        services.AddSingleton(typeof(ILogger<>), typeof(NullLogger<>));
        services.AddSingleton(Fake<IFileSystemRepository>.Make().Proxy);
        add(services);
        return services.BuildServiceProvider().CreateScope().ServiceProvider;
    }

    [DependsOn(typeof(B))] private class A { }
    private class B { }
    [DependsOn(typeof(string))] private class C { }

    [Fact]
    public void SortByDependents_puts_dependencies_first_and_skips_missing_ones()
    {
        var sorted = new object[] { new C(), new A(), new B() }.SortByDependents().Select(t => t.GetType());
        Assert.Equal([typeof(C), typeof(B), typeof(A)], sorted);
    }

    [Fact]
    public async Task Printer_list_change_is_replayed_with_display_names()
    {
        // AddApplication registers the handlers of every loaded assembly: party print's (009) needs these
        var sp = Build(s => s.AddSingleton(Fake<IPrinterSettingsRepository>.Make((m, a) => (string?)a[0] == "S1"
            ? new PrinterSettings("S1", "T", "Front desk", "", "", false, "", false, false, "", []) : null).Proxy)
            .AddSingleton(Fake<IPartyPrintSettingsRepository>.Make((m, a) => new PartyPrintSettingsModel()).Proxy)
            .AddSingleton(Fake<INodesRepository>.Make().Proxy).AddSingleton(Fake<IPrinterCapabilitiesRepository>.Make().Proxy));
        Printer P(string sn) => new(1, sn, "DS620", "T", "OK", 0, 0, "", "", "", "", 0, 0, "", null);

        await sp.GetRequiredService<IMediator>().Publish(new PrinterListChangedEvent([P("S1"), P("S2")]));

        var printers = await sp.GetRequiredService<PrintersListService>().Printers.FirstAsync();
        Assert.Equal(["Front desk", "DS620"], printers.Select(p => p.Name));
    }

    [Fact]
    public async Task Known_printer_with_new_media_that_has_no_defaults_is_reported()
    {
        var notifier = Fake<IUiNotifier>.Make();
        var sp = Build(s => s.AddSingleton(notifier.Proxy)
            .AddSingleton(Fake<IPrinterSettingsRepository>.Make((m, _) => m.Name == "GetPrinterSettingsAsync"
                ? new PrinterSettings("S1", "DS620", "DS620", "", "", false, "", false, false, "150", []) : null).Proxy)
            .AddSingleton(Fake<IPrintersConfigurationRepository>.Make((_, _) => throw new InvalidOperationException("Defaults could not be loaded.")).Proxy));

        await sp.GetRequiredService<IMediator>().Publish(new PrinterAddedEvent(new Printer(1, "S1", "DS620", "DS620", "OK", 0, 0, "", "999", "", "", 0, 0, "", null)));
        Assert.Equal(["NotifyError"], notifier.Fake.Calls);
    }

    [Fact]
    public async Task Border_select_unselect_delete_update_the_state()
    {
        var sp = Build(s => s.AddSingleton(Fake<IBorderRepository>.Make().Proxy));
        var mediator = sp.GetRequiredService<IMediator>();
        var state = sp.GetRequiredService<BorderState>();
        BorderGroup a = new("a", "s4x6", true, []), b = new("b", "s4x6", false, []);
        state.Set([a, b]);
        List<BorderGroup>? shown = null;
        using var _ = state.BorderGroups.Subscribe(g => shown = g);

        await mediator.Send(new SelectBorderGroupCommand(b));
        Assert.True(b.Selected && !a.Selected);
        await mediator.Send(new UnselectBorderGroupCommand(b));
        Assert.False(b.Selected);
        await mediator.Send(new DeleteBorderGroupCommand(a));
        Assert.Equal([b], shown);
    }

    [Fact]
    public async Task Changing_the_language_sets_the_culture_and_saves()
    {
        ApplicationSettings Settings(string language) => new(new CultureInfo(language), MeasurementUnit.Metric, 0, false, false, "", true, false, false);
        var repo = Fake<IApplicationSettingsRepository>.Make((m, a) => m.Name == "GetAsync" ? Settings("en") : a[0]);
        var sp = Build(s => s.AddSingleton(repo.Proxy).AddSingleton(Fake<IPrintersRepository>.Make().Proxy).AddSingleton(Fake<IUiNotifier>.Make().Proxy));
        try
        {
            await sp.GetRequiredService<IMediator>().Send(new SetApplicationSettingsCommand(Settings("fr-FR")));
            Assert.Equal("fr-FR", CultureInfo.DefaultThreadCurrentUICulture?.Name);
            Assert.Contains("UpdateAsync", repo.Fake.Calls);
        }
        finally
        {
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = null;
        }
    }
}
