using System.Globalization;
using Bunit;
using HotFolderPrint.Application;
using HotFolderPrint.Application.Borders;
using HotFolderPrint.Application.Borders.UseCases;
using HotFolderPrint.Application.Borders.DataAccess;
using HotFolderPrint.Application.FileSystem;
using HotFolderPrint.Application.Printers;
using HotFolderPrint.Application.Printers.Repositories;
using HotFolderPrint.Application.Settings;
using HotFolderPrint.Maui.Services;
using HotFolderPrint.Maui.Settings.Borders;
using HotFolderPrint.Maui.Shared.PdfViewer;
using HotFolderPrint.Tests.Application;
using ImageMagick;
using IXVONO.Images.DependencyInjection;
using LukeMauiFilePicker;
using MediatR;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Storage;
using MudBlazor;
using MudBlazor.Services;

namespace HotFolderPrint.Tests.Screens;

public class ScreensTests
{
    private static BunitContext Context()
    {
        var ctx = new BunitContext();
        ctx.JSInterop.Mode = JSRuntimeMode.Loose;
        ctx.Services.AddMudServices().AddLocalization().AddLogging()
            .AddSingleton(Fake<IUiNotifier>.Make().Proxy)
            .AddSingleton(Fake<IApplicationSettingsRepository>.Make((m, a) => new ApplicationSettings(
                CultureInfo.InvariantCulture, MeasurementUnit.Imperial, 0, false, false, "", true, false, false)).Proxy)
            .AddSingleton(Fake<IPrintersRepository>.Make((m, a) => new List<PrintSize> { new("s4x6", 60, 40), new("s6x6", 50, 50) }).Proxy);
        return ctx;
    }

    [Fact]
    public async Task Border_list_shows_select_unselect_confirmed_delete_and_size_change()
    {
        var groups = new Dictionary<string, List<BorderGroup>>
        {
            ["s4x6"] = [new("a", "s4x6", false, []), new("b", "s4x6", false, [])],
            ["s6x6"] = [new("c", "s6x6", false, [])],
        };
        await using var ctx = Context();
        // bunit's WebAssembly host does not load here, so AddApplication's scan of every loaded assembly can't run in this process
        ctx.Services.AddMediatR(c => c.RegisterServicesFromAssemblyContaining<BorderState>()).AddBordersModule().AddSingleton(Fake<IFileSystemRepository>.Make().Proxy)
            .AddSingleton(Fake<IBorderRepository>.Make((m, a) => m.Name == "ListGroupsAsync" ? groups[(string)a[0]!] : null).Proxy);
        ctx.Render<MudPopoverProvider>();
        var dialogs = ctx.Render<MudDialogProvider>();
        var cut = ctx.Render<BorderList>();
        string Rows() => string.Join(",", cut.FindAll("tbody tr").Select(r => r.TextContent.Trim() + (r.QuerySelector(".mud-checkbox-true") != null ? "*" : "")));
        Assert.Equal("a,b", Rows());

        await cut.InvokeAsync(() => cut.Instance.Select(groups["s4x6"][0]));
        cut.WaitForAssertion(() => Assert.Equal("a*,b", Rows()));
        await cut.InvokeAsync(() => cut.Instance.Select(groups["s4x6"][0]));
        cut.WaitForAssertion(() => Assert.Equal("a,b", Rows()));

        cut.FindAll("tbody tr")[1].QuerySelectorAll("button").Last().Click();
        dialogs.WaitForElements(".mud-dialog button").Last().Click();
        cut.WaitForAssertion(() => Assert.Equal("a", Rows()));

        await cut.InvokeAsync(() => cut.Instance.Change("s6x6"));
        cut.WaitForAssertion(() => Assert.Equal("c", Rows()));
    }

    [Theory]
    [InlineData("s4x6", "60x40,40x60")]
    [InlineData("s6x6", "50x50")]
    public async Task Add_page_sends_the_picked_files_the_size_needs(string size, string dimensions)
    {
        var dir = Directory.CreateTempSubdirectory().FullName;
        var files = dimensions.Split(',').Select(d =>
        {
            var (path, wh) = (Path.Combine(dir, d + ".jpg"), d.Split('x').Select(uint.Parse).ToArray());
            new MagickImage(MagickColors.White, wh[0], wh[1]).Write(path);
            return path;
        }).ToList();
        var picks = new Queue<string>(files);
        AddBorderGroupCommand? sent = null;
        await using var ctx = Context();
        ctx.Services.AddSingleton(Fake<IMediator>.Make((m, a) => sent = a[0] as AddBorderGroupCommand).Proxy)
            .AddSingleton(Fake<IFilePickerService>.Make((m, a) =>
            {
                var file = new FileResult(picks.Dequeue());
                return Fake<IPickFile>.Make((p, _) => file).Proxy;
            }).Proxy)
            .AddSingleton(new FilePickerOption(Fake<IConfigFilesRepository>.Make((m, a) => new List<string> { ".jpg" }).Proxy))
            .AddIxvonoImages(ImageWrapper.ImageMagick, ServiceLifetime.Transient);
        ctx.Render<MudPopoverProvider>();
        var navigation = ctx.Services.GetRequiredService<NavigationManager>();
        navigation.NavigateTo($"/settings/borders/add?printSize={size}");
        var cut = ctx.Render<AddBorder>();

        for (var left = files.Count - 1; left >= 0; left--)
        {
            // a thumbnail's render may replace the buttons between finding and clicking: click again on the next render
            cut.WaitForAssertion(() => cut.FindAll("button").First(b => b.TextContent.Contains("Select file")).Click());
            cut.WaitForAssertion(() => Assert.Equal(left, cut.FindAll("button").Count(b => b.TextContent.Contains("Select file"))));
        }
        cut.WaitForAssertion(() => cut.Find("input").Change("Mine"));
        cut.WaitForAssertion(() => cut.FindAll("button").Last().Click());

        cut.WaitForAssertion(() => Assert.EndsWith($"/settings/borders?printSize={size}", navigation.Uri));
        Assert.Equal(("Mine", size), (sent!.Name, sent.Size));
        Assert.Equal(files, new[] { sent.Landscape, sent.Portrait, sent.Square }.Where(u => u != null).Select(u => u.LocalPath));
    }

    [Fact]
    public async Task Add_page_sends_no_file_once_the_picked_one_is_removed()
    {
        var path = Path.Combine(Directory.CreateTempSubdirectory().FullName, "50x50.jpg");
        new MagickImage(MagickColors.White, 50, 50).Write(path);
        AddBorderGroupCommand? sent = null;
        await using var ctx = Context();
        ctx.Services.AddSingleton(Fake<IMediator>.Make((m, a) => sent = a[0] as AddBorderGroupCommand).Proxy)
            .AddSingleton(Fake<IFilePickerService>.Make((m, a) => Fake<IPickFile>.Make((p, _) => new FileResult(path)).Proxy).Proxy)
            .AddSingleton(new FilePickerOption(Fake<IConfigFilesRepository>.Make((m, a) => new List<string> { ".jpg" }).Proxy))
            .AddIxvonoImages(ImageWrapper.ImageMagick, ServiceLifetime.Transient);
        ctx.Render<MudPopoverProvider>();
        var dialogs = ctx.Render<MudDialogProvider>();
        ctx.Services.GetRequiredService<NavigationManager>().NavigateTo("/settings/borders/add?printSize=s6x6");
        var cut = ctx.Render<AddBorder>();

        cut.WaitForAssertion(() => cut.FindAll("button").First(b => b.TextContent.Contains("Select file")).Click());
        cut.WaitForAssertion(() => cut.Find("button.mud-error-text").Click());
        dialogs.WaitForElements(".mud-dialog button").Last().Click();
        cut.WaitForAssertion(() => Assert.Single(cut.FindAll("button"), b => b.TextContent.Contains("Select file")));
        cut.WaitForAssertion(() => cut.FindAll("button").Last().Click());

        cut.WaitForAssertion(() => Assert.NotNull(sent));
        Assert.Null(sent!.Square);
    }

    [Fact]
    public async Task Pdf_viewer_hands_the_script_the_document_read_from_its_file()
    {
        var path = Path.Combine(Directory.CreateTempSubdirectory().FullName, "Guide.pdf");
        await File.WriteAllTextAsync(path, "%PDF-1.4 guide");
        await using var ctx = Context();
        ctx.Services.AddScoped<PdfViewerJsInterop>();
        var module = ctx.JSInterop.SetupModule("./js/hfp.pdf.js");
        var cut = ctx.Render<PdfViewer>(p => p.Add(v => v.Url, path));

        // the file is read asynchronously: the script gets the document once it is read, not the empty one before
        var expected = "data:application/pdf;base64," + Convert.ToBase64String(await File.ReadAllBytesAsync(path));
        cut.WaitForAssertion(() => Assert.Equal(expected, Assert.Single(module.Invocations["initialize"]).Arguments[4]));
    }
}
