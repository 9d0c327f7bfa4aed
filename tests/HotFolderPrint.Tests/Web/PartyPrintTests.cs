using System.Diagnostics;
using System.IO.Pipelines;
using System.Net;
using System.Net.Http.Json;
using System.Net.Sockets;
using System.Text.Json.Nodes;
using HotFolderPrint.Adapters.Web;
using HotFolderPrint.Adapters.Web.DependencyInjection;
using HotFolderPrint.Application;
using HotFolderPrint.Application.FileSystem;
using HotFolderPrint.Application.Images;
using HotFolderPrint.Application.Metrics.UseCases.Add;
using HotFolderPrint.Application.Metrics.UseCases.Upload;
using HotFolderPrint.Application.PartyPrint.PrinterCapabilities;
using HotFolderPrint.Application.PartyPrint.Settings;
using HotFolderPrint.Application.PartyPrint.Templates;
using HotFolderPrint.Application.Print;
using HotFolderPrint.Application.Printers;
using HotFolderPrint.Application.Printers.Repositories;
using HotFolderPrint.Application.Printers.UseCases.PrinterStatusChanged;
using HotFolderPrint.Tests.Application;
using HotFolderPrint.Web.Api;
using HotFolderPrint.Web.Api.V3_0.Clients;
using HotFolderPrint.Web.Api.V3_0.DependencyInjection;
using HotFolderPrint.Web.Common.Models;
using IXVONO.Images;
using IXVONO.Images.DependencyInjection;
using MediatR;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Extensions.Hosting;

namespace HotFolderPrint.Tests.Web;

// Party print as registered (AddWebAdapter) against the stand-in server on a free loopback port, started after the
// program. Printers, capabilities and printing (006, not in the build yet) are fakes: a print is the PrintModel handed on.
public sealed class PartyPrintFixture : IAsyncLifetime
{
    public readonly string Dir = Directory.CreateTempSubdirectory().FullName;
    public readonly HttpClient Http = new();
    public readonly List<PrintModel> Prints = [];
    public IServiceProvider Sp;
    public JsonNode Event;
    public TimeSpan ServerAway;
    public Fake<IPrinterCapabilitiesRepository> Capabilities;
    private Process _server;

    public T Get<T>() where T : notnull => Sp.GetRequiredService<T>();
    public Task<JsonNode> Admin(string route) => Http.GetFromJsonAsync<JsonNode>("admin/" + route);
    public async Task<JsonNode> Post(string route, HttpContent? body = null) => await (await Http.PostAsync("admin/" + route, body)).Content.ReadFromJsonAsync<JsonNode>();
    public string Jpeg(string file) { Get<IImageFactory>().Create(600, 400).SaveAsJpeg(file); return file; }

    public static async Task<T> Until<T>(Func<Task<T>> get, Func<T, bool> ok)
    {
        for (var i = 0; ; i++)
            if (await get() is var v && (ok(v) || i == 200)) return v;
            else await Task.Delay(100);
    }

    public async Task InitializeAsync()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var uri = Http.BaseAddress = new Uri($"http://127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}/");
        listener.Stop();

        PrinterCapabilitiesModel? caps = null;
        (var capabilities, Capabilities) = Fake<IPrinterCapabilitiesRepository>.Make((m, a) => m.Name switch
        {
            "GetDevices" => new List<Device> { new("1", "SN1", "PC", "1", 1, "DS620", "DS620", 1, 1, 0, "Ready", 0, null, null, null, null) },
            "UpdateCapabilities" => caps = new() { SerialNumber = (string)a[0], PrintSize = (string)a[1], Connected = (bool?)a[4] ?? caps.Connected },
            _ => caps?.Connected == true ? caps : null
        });
        Sp = Sqlite.SqliteAdapterTests.Build(Dir, s => s.RemoveAll<IHostedService>().AddIxvonoImages(ImageWrapper.ImageMagick, ServiceLifetime.Transient)
            .AddHotFolderPrintWeb(uri, 1).AddWebAdapter(uri).AddSingleton(Fake<IPhotostripService>.Make().Proxy)
            .AddSingleton(Fake<IXVONO.Pi.DeviceInfo.IDeviceInfoService>.Make((_, _) => "test").Proxy)
            .AddSingleton(Fake<IImageService>.Make((_, _) => new ImageDimensions(600, 400, default)).Proxy)
            .AddSingleton(Fake<IPrintRepository>.Make((_, a) => { if (a is [PrintModel p]) Prints.Add(p); return null; }).Proxy)
            .AddSingleton(Fake<IPrintersRepository>.Make((m, _) => m.Name switch
                { "GetPrinters" => new List<Printer>(), "GetAvailablePrintSizes" => new List<PrinterPrintSize>(), "GetTemplateDefaultPrintSize" => "s4x6", _ => null }).Proxy)
            .AddSingleton(capabilities));
        Directory.CreateDirectory($"{Dir}/Templates"); // CreateLocalFoldersStartupTask's part (004)
        foreach (var hosted in Sp.GetServices<IHostedService>()) await hosted.StartAsync(default);

        var start = Stopwatch.GetTimestamp();
        await ActivatorUtilities.CreateInstance<PartyPrintStartupTask>(Sp).RunAsync();
        await Get<IMediator>().Send(new UploadRecordsCommand());
        ServerAway = Stopwatch.GetElapsedTime(start);

        _server = Process.Start(new ProcessStartInfo("dotnet", $"\"{AppContext.BaseDirectory}HotFolderPrintWeb.Server.dll\" --urls {uri}") { RedirectStandardOutput = true });
        var nodeId = (await Until(() => Admin("nodes").ContinueWith(t => t.IsFaulted ? null : t.Result), n => n?.AsArray().Count > 0))[0]["model"]["nodeId"];
        Event = await Post($"events?nodeId={nodeId}");
        await Post($"nodes/{nodeId}/activate");
        await Until(Get<IPartyPrintSettingsRepository>().GetAsync, s => s.EventId != Guid.Empty);
    }

    public async Task DisposeAsync()
    {
        foreach (var hosted in Sp.GetServices<IHostedService>()) await hosted.StopAsync(default);
        _server?.Kill();
        Directory.Delete(Dir, true);
    }
}

public sealed class PartyPrintTests(PartyPrintFixture f) : IClassFixture<PartyPrintFixture>
{
    private Task<T> Until<T>(Func<T> get, Func<T, bool> ok) => PartyPrintFixture.Until(() => Task.FromResult(get()), ok);
    private async Task<string> Admin(string route, Func<string, bool> ok) => (await PartyPrintFixture.Until(() => f.Admin(route), x => ok(x.ToJsonString()))).ToJsonString();

    [Fact]
    public async Task Program_goes_on_while_the_server_is_away_then_registers_and_takes_its_event_on_activation()
    {
        var s = await f.Get<IPartyPrintSettingsRepository>().GetAsync();
        Assert.Equal((true, true, true), (f.ServerAway < TimeSpan.FromSeconds(5), s.Activated, s.AutoPrint));
        Assert.All([s.EventId, s.LocationId, s.TemplateId], id => Assert.Contains($"{id}", f.Event.ToJsonString()));
    }

    [Fact]
    public async Task Fulfilment_is_downloaded_printed_with_the_template_and_reported()
    {
        await f.Post($"events/{f.Event["eventId"]}/posts?quantity=2&printSize=s4x6", new ByteArrayContent(File.ReadAllBytes(f.Jpeg($"{f.Dir}/guest.jpg"))));
        var print = await Until(() => f.Prints.FirstOrDefault(p => p.Source == InputSource.PartyPrint), p => p != null);
        Assert.Equal(("s4x6", 2, true, true), (print.PrintSize, print.Copies, File.Exists(print.ImageFilename), File.Exists(print.TemplateFilename)));
        Assert.Contains(Fulfillment.Statuses.Processing, await Admin("posts", _ => true));

        print.Status = "NotifyJobCompleted";
        await f.Get<IMediator>().Publish(new PrintModelStatusChangedEvent(print));
        Assert.Contains(Fulfillment.Statuses.Completed, await Admin("posts", _ => true));
    }

    [Fact]
    public async Task Template_download_broken_midway_is_not_kept_and_is_fetched_again()
    {
        var uri = f.Http.BaseAddress!;
        var broken = new ServiceCollection().AddLogging().AddHotFolderPrintWeb(uri, 1).AddWebAdapter(uri)
            .AddSingleton(f.Get<IPartyPrintSettingsRepository>()).AddSingleton(f.Get<IFileSystemRepository>());
        broken.AddHttpClient(nameof(IHttpClientRepository)).ConfigurePrimaryHttpMessageHandler(() => new BreaksMidway());
        Assert.Null(await broken.BuildServiceProvider().GetRequiredService<ITemplatesRepository>().GetAsync("s8x8", Template.Orientations.Square));

        using var image = f.Get<IImageFactory>().Create((await f.Get<ITemplatesRepository>().GetAsync("s8x8", Template.Orientations.Square))!);
        Assert.Equal(image.Width, image.Height);
    }

    // A download whose connection is lost after its first bytes
    private sealed class BreaksMidway : HttpMessageHandler
    {
        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            var pipe = new Pipe();
            pipe.Writer.WriteAsync(new byte[100]).AsTask().Wait();
            pipe.Writer.Complete(new IOException("connection lost"));
            return Task.FromResult(new HttpResponseMessage(HttpStatusCode.OK) { Content = new StreamContent(pipe.Reader.AsStream()) });
        }
    }

    [Fact]
    public async Task Messages_connection_gives_up_when_the_reconnect_policy_says_stop()
    {
        var messages = new MessagingClient("http://127.0.0.1:9/hubs/messages", Fake<IReconnectPolicy>.Make().Proxy);
        await Assert.ThrowsAsync<HttpRequestException>(() => messages.InitializeAsync((_, _) => { }).WaitAsync(TimeSpan.FromSeconds(30)));
    }

    [Fact]
    public async Task Printer_list_change_connects_the_devices_once()
    {
        var before = f.Capabilities.Calls.Count(c => c == "GetDevices");
        await f.Get<IMediator>().Publish(new PrinterListChangedEvent([]));
        Assert.Equal(before + 1, f.Capabilities.Calls.Count(c => c == "GetDevices"));
    }

    [Fact]
    public async Task QR_code_message_prints_a_QR_page()
    {
        f.Jpeg(Directory.CreateDirectory($"{f.Dir}/Res/QRCodeTemplates") + "/qr.jpg");
        File.WriteAllText($"{f.Dir}/Res/QRCodeTemplates/Templates.json", """[{"PrintSize":"s4x6","ImageWidth":300,"ImageHeight":300,"TemplateFilename":"qr.jpg"}]""");
        await f.Post("qrcode?uri=http://guest.example/");
        Assert.Contains("qrcode-", await Until(() => $"{f.Prints.LastOrDefault()?.ImageFilename}", n => n.Contains("qrcode-")));
    }

    [Fact]
    public async Task Upload_folder_photo_becomes_a_post_and_metrics_records_upload()
    {
        var id = (await f.Get<IPartyPrintSettingsRepository>().UpdateSettingsAsync(true, Directory.CreateDirectory($"{f.Dir}/up").FullName)).Identifier;
        f.Jpeg($"{f.Dir}/up/guest.jpg");
        await f.Get<IMediator>().Send(new AddRecordCommand(new PrintModel("m", "s4x6", "a.jpg") { Status = "NotifyJobCompleted" }));

        Assert.Contains($"\"sourceId\":\"{id}\"", await Admin("posts", x => x.Contains(id)));
        Assert.Contains("s4x6", await Admin("metrics", x => x.Contains("s4x6")));
    }
}
