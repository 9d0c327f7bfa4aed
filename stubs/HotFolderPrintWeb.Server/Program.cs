// Stand-in for the HotFolderPrint Web server (the maker's party-print service, which cannot be had): a small ASP.NET Core
// server that keeps nodes, events, templates, posts, photos, fulfilments, metrics and watermarks in memory and serves
// them to the V3_0 clients of HotFolderPrint.Web.Api, plus the SignalR hub `hubs/messages` that pushes NodeActivated,
// NodeDeactivated, DeviceInformation, FulfillmentCreated, PrintQRCode, PostResultSet and PostCreated.
// Start:  dotnet run --project stubs/HotFolderPrintWeb.Server -- --urls http://127.0.0.1:5090
// The program reaches it through HotFolderPrintWeb:ServiceUri = http://127.0.0.1:5090/ (with the trailing slash).
// Devices get the print size the server keeps for them; new ones get DefaultPrintSize (configuration, "s4x6" if unset).
//
// Client routes (answer 400 without the header `Api-Version: 3.0`):
//   POST nodes/register, GET nodes/{id}, POST nodes/{id}/devices, GET events?nodeId=, GET templates/{id},
//   GET fulfillments?eventId=&locationId=[&status=], PUT fulfillments/{id}, GET photos/{id}/full, GET photos/{id}/web,
//   POST events/{e}/locations/{l}/posts/request-list?connectionId=  (pushes PostResultSet: posts with open fulfilments),
//   POST events/{e}/locations/{l}/devices/{d}/tracking/{t}/post  (multipart, first file = the photo), POST metrics,
//   GET watermarks/{id}.  Template PNGs (no header, the SourceUri of a template definition):
//   GET files/templates/{id}/{size}_{orientation}.png
//
// Admin routes for a person trying it ({node} = node id or activation code), e.g. curl -X POST http://127.0.0.1:5090/admin/...
//   GET  /admin/nodes                       nodes with activation codes, connection ids and devices
//   POST /admin/nodes/{node}/activate       activates the node, pushes NodeActivated to its connection
//   POST /admin/nodes/{node}/deactivate     deactivates it (new activation code), pushes NodeDeactivated
//   POST /admin/nodes/{node}/devices/{serialNumber}?printSize=s4x6[&overcoat=0&icm=]   stores the device's settings,
//                                           pushes DeviceInformation
//   POST /admin/templates[?name=&sizes=4x6,5x7]   creates a template; body (optional): a PNG served for every definition,
//                                           else each definition is a generated plain frame PNG of its size and orientation
//   POST /admin/events[?name=&nodeId=&templateId=&autoPrint=true&watermarkId=]   creates an event with one location for
//                                           that node (or every node), with the template (a new generated one if none)
//   GET  /admin/events
//   POST /admin/events/{eventId}/posts[?quantity=1&printSize=&applyBorder=true]   body: the photo bytes
//                                           (curl --data-binary @photo.jpg); adds a post in the event's location and,
//                                           if quantity > 0, a PENDING fulfilment; pushes PostCreated and FulfillmentCreated
//   POST /admin/posts/{postId}/fulfillments[?quantity=1]   adds a fulfilment to a post, pushes FulfillmentCreated
//   GET  /admin/posts                       posts with their fulfilments and statuses (set by PUT fulfillments/{id})
//   POST /admin/qrcode[?uri=&nodeId=]       pushes PrintQRCode (default uri: this server's address)
//   POST /admin/watermarks                  body: the watermark bytes; answers its id (for watermarkId)
//   GET  /admin/metrics                     the metrics rows the nodes uploaded
// Pushes about events go to the connections of the activated nodes the event is for.
using System.Buffers.Binary;
using System.IO.Compression;
using System.Text;
using System.Text.Json;
using HotFolderPrint.Web.Common.Messages;
using HotFolderPrint.Web.Common.Models;
using HotFolderPrint.Web.Common.ReadModels;
using Microsoft.AspNetCore.SignalR;

var builder = WebApplication.CreateBuilder(args);
builder.Services.AddSignalR();
builder.Services.AddSingleton<Store>();
var app = builder.Build();
var defaultPrintSize = app.Configuration["DefaultPrintSize"] ?? "s4x6";
string[] statuses = [Fulfillment.Statuses.Dispatched, Fulfillment.Statuses.Pending, Fulfillment.Statuses.Processing, Fulfillment.Statuses.Completed, Fulfillment.Statuses.Errored];

app.Use(async (ctx, next) =>
{
    var path = ctx.Request.Path;
    if (!path.StartsWithSegments("/admin") && !path.StartsWithSegments("/hubs") && !path.StartsWithSegments("/files")
        && ctx.Request.Headers["Api-Version"] != "3.0")
    {
        ctx.Response.StatusCode = StatusCodes.Status400BadRequest;
        await ctx.Response.WriteAsync("Api-Version: 3.0 header required");
        return;
    }
    await next();
});
app.MapHub<MessagesHub>("hubs/messages");

// ---- routes of the V3_0 clients
app.MapPost("nodes/register", (Node node, Store s) =>
{
    lock (s)
    {
        var row = s.Nodes.Values.FirstOrDefault(n => n.Node.Identifier == node.Identifier);
        if (row == null)
        {
            row = new NodeRow { Model = new NodeReadModel { NodeId = Guid.NewGuid(), Identifier = node.Identifier, ActivationCode = Store.NewCode() } };
            s.Nodes[row.Model.NodeId] = row;
        }
        row.Node = node; // the latest connection id
        return Results.Ok(row.Model);
    }
});
app.MapGet("nodes/{nodeId:guid}", (Guid nodeId, Store s) =>
{
    lock (s) return s.Nodes.TryGetValue(nodeId, out var n) ? Results.Ok(n.Model) : Results.NotFound();
});
app.MapPost("nodes/{nodeId:guid}/devices", (Guid nodeId, List<Device> devices, Store s) =>
{
    lock (s)
    {
        if (!s.Nodes.TryGetValue(nodeId, out var node)) return Results.NotFound();
        node.Devices = devices.Select(d =>
        {
            var old = node.Devices.FirstOrDefault(x => x.SerialNumber == d.SerialNumber);
            return new DeviceReadModel
            {
                DeviceId = old?.DeviceId ?? Guid.NewGuid(), Identifier = d.Identifier, SerialNumber = d.SerialNumber, Media = d.Media,
                Firmware = d.Firmware, PaperType = d.PaperType, PrintSize = old?.PrintSize ?? d.PrintSize ?? defaultPrintSize,
                Overcoat = d.Overcoat ?? old?.Overcoat ?? 0, Icm = d.Icm ?? old?.Icm,
                Model = new ModelReadModel { Number = d.ModelNumber, Name = d.ModelName, Type = d.ModelType },
                Instrumentation = new InstrumentationReadModel { LifeCounter = d.LifeCounter, MediaRemaining = d.MediaRemaining },
                Status = new StatusReadModel { Code = d.StatusCode, DisplayName = d.Status, Severity = d.Severity }
            };
        }).ToList();
        return Results.Ok(node.Devices);
    }
});
app.MapGet("events", (string nodeId, Store s) =>
{
    lock (s)
        return Guid.TryParse(nodeId, out var id) && s.Nodes.TryGetValue(id, out var n) && n.Model.Activated
            ? s.Events.Values.Where(e => e.NodeId == null || e.NodeId == id).Select(e => e.Model).ToList()
            : [];
});
app.MapGet("templates/{id:guid}", (Guid id, HttpRequest req, Store s) =>
{
    lock (s)
    {
        if (!s.Templates.TryGetValue(id, out var t)) return Results.NotFound();
        var files = $"{req.Scheme}://{req.Host}{req.PathBase}/files/templates/{id}/";
        t.Model.Definitions = t.Sizes.SelectMany(size => Png.Orientations(size).Select(o =>
            new TemplateDefinitionReadModel { Size = size, Orientation = o, SourceUri = $"{files}{size}_{o}.png" })).ToList();
        return Results.Ok(t.Model);
    }
});
app.MapGet("files/templates/{id:guid}/{name}", (Guid id, string name, Store s) =>
{
    var parts = name.EndsWith(".png") ? name[..^4].Split('_') : [];
    lock (s)
        return s.Templates.TryGetValue(id, out var t) && parts.Length == 2 && t.Sizes.Contains(parts[0]) && Png.Orientations(parts[0]).Contains(parts[1])
            ? Results.File(t.Png ?? Png.Frame(parts[0], parts[1]), "image/png")
            : Results.NotFound();
});
app.MapGet("fulfillments", (Guid eventId, Guid locationId, string? status, Store s) =>
{
    lock (s)
        return s.Posts.Values.Where(p => p.EventId == eventId && p.Model.LocationId == locationId).SelectMany(p => p.Model.Fulfillments)
            .Where(f => status == null || string.Equals(f.Status, status, StringComparison.OrdinalIgnoreCase)).ToList();
});
app.MapPut("fulfillments/{id:guid}", (Guid id, SetFulfillmentInput input, Store s) =>
{
    if (input.Fulfillment?.Status is { } status && !statuses.Contains(status)) return Results.BadRequest($"unknown status {status}");
    lock (s)
    {
        var f = s.Posts.Values.SelectMany(p => p.Model.Fulfillments).FirstOrDefault(x => x.FulfillmentId == id);
        if (f == null) return Results.NotFound();
        f.Status = input.Fulfillment?.Status ?? f.Status;
        if (input.Fulfillment?.Quantity > 0) f.Quantity = input.Fulfillment.Quantity.Value;
        return Results.Ok(f);
    }
});
app.MapGet("photos/{id}/full", (string id, Store s) => Store.Bytes(s, s.Photos, id));
app.MapGet("photos/{id}/web", (string id, Store s) => Store.Bytes(s, s.Photos, id));
app.MapGet("watermarks/{id}", (string id, Store s) => Store.Bytes(s, s.Watermarks, id));
app.MapPost("events/{eventId:guid}/locations/{locationId:guid}/posts/request-list",
    async (Guid eventId, Guid locationId, string connectionId, Store s, IHubContext<MessagesHub> hub) =>
{
    List<PostReadModel> posts;
    lock (s)
        posts = s.Posts.Values.Where(p => p.EventId == eventId && p.Model.LocationId == locationId).Select(p =>
        {
            var copy = JsonSerializer.Deserialize<PostReadModel>(JsonSerializer.Serialize(p.Model))!;
            copy.Fulfillments.RemoveAll(f => f.Status != Fulfillment.Statuses.Pending && f.Status != Fulfillment.Statuses.Dispatched);
            return copy;
        }).Where(p => p.Fulfillments.Count > 0).ToList();
    await hub.Clients.Client(connectionId).SendAsync("PostResultSet", posts);
    return Results.Ok();
});
app.MapPost("events/{eventId:guid}/locations/{locationId:guid}/devices/{deviceId}/tracking/{trackingId}/post",
    async (Guid eventId, Guid locationId, string deviceId, string trackingId, HttpRequest req, Store s, IHubContext<MessagesHub> hub) =>
{
    var file = req.HasFormContentType ? (await req.ReadFormAsync()).Files.FirstOrDefault() : null;
    if (file == null) return Results.BadRequest("no file");
    using var ms = new MemoryStream();
    await file.CopyToAsync(ms);
    PostRow? post;
    lock (s) post = s.AddPost(eventId, locationId, ms.ToArray(), deviceId, trackingId, null, false);
    if (post == null) return Results.NotFound();
    await hub.Clients.Clients(s.Connections(eventId)).SendAsync("PostCreated", new PostCreatedMessage(post.Model));
    return Results.Ok(post.Model);
});
app.MapPost("metrics", (MetricsRow row, Store s) =>
{
    lock (s) s.Metrics.Add(row);
    return Results.Ok();
});

// ---- admin routes
app.MapGet("admin/nodes", (Store s) => { lock (s) return s.Nodes.Values.Select(n => new { n.Model, n.Node, n.Devices }).ToList(); });
app.MapPost("admin/nodes/{key}/activate", (string key, Store s, IHubContext<MessagesHub> hub) => SetActivated(key, true, s, hub));
app.MapPost("admin/nodes/{key}/deactivate", (string key, Store s, IHubContext<MessagesHub> hub) => SetActivated(key, false, s, hub));
app.MapPost("admin/nodes/{key}/devices/{serialNumber}", async (string key, string serialNumber, string printSize, int? overcoat, string? icm, Store s, IHubContext<MessagesHub> hub) =>
{
    NodeRow? node; DeviceReadModel? device;
    lock (s)
    {
        node = s.FindNode(key);
        device = node?.Devices.FirstOrDefault(d => d.SerialNumber == serialNumber);
        if (device == null) return Results.NotFound();
        (device.PrintSize, device.Overcoat, device.Icm) = (printSize, overcoat ?? device.Overcoat, icm ?? device.Icm);
    }
    await hub.Clients.Clients(s.Connections(node!.Model.NodeId, true)).SendAsync("DeviceInformation",
        new DeviceInformationMessage(node.Model.NodeId, device.DeviceId, serialNumber, device.PrintSize, device.Overcoat, device.Icm));
    return Results.Ok(device);
});
app.MapPost("admin/templates", async (string? name, string? sizes, HttpRequest req, Store s) =>
{
    var png = await Store.ReadBody(req);
    lock (s) return Results.Ok(s.AddTemplate(name, sizes, png.Length > 0 ? png : null).Model);
});
app.MapPost("admin/events", (string? name, Guid? nodeId, Guid? templateId, bool? autoPrint, string? watermarkId, Store s) =>
{
    lock (s)
    {
        if (nodeId != null && !s.Nodes.ContainsKey(nodeId.Value)) return Results.NotFound("no such node");
        if (templateId != null && !s.Templates.ContainsKey(templateId.Value)) return Results.NotFound("no such template");
        var settings = new Dictionary<string, string> { [Setting.Keys.AutoFulfill] = (autoPrint ?? true) ? "true" : "false" };
        if (!string.IsNullOrEmpty(watermarkId)) settings[Setting.Keys.WatermarkId] = watermarkId;
        var location = new LocationReadModel
        {
            LocationId = Guid.NewGuid(), OnGoing = true, Settings = settings,
            Templates = [templateId ?? s.AddTemplate(null, null, null).Model.TemplateId]
        };
        var ev = new EventReadModel { EventId = Guid.NewGuid(), CompanyId = Store.Company, Name = name ?? "Party", OnGoing = true, Locations = [location] };
        s.Events[ev.EventId] = new EventRow { Model = ev, NodeId = nodeId };
        return Results.Ok(ev);
    }
});
app.MapGet("admin/events", (Store s) => { lock (s) return s.Events.Values.Select(e => new { e.NodeId, Event = e.Model }).ToList(); });
app.MapPost("admin/events/{eventId:guid}/posts", async (Guid eventId, int? quantity, string? printSize, bool? applyBorder, HttpRequest req, Store s, IHubContext<MessagesHub> hub) =>
{
    var photo = await Store.ReadBody(req);
    if (photo.Length == 0) return Results.BadRequest("the body must hold the photo");
    PostRow? post; FulfillmentReadModel? f = null;
    lock (s)
    {
        if (!s.Events.TryGetValue(eventId, out var ev)) return Results.NotFound();
        post = s.AddPost(eventId, ev.Model.Locations[0].LocationId, photo, "admin", Guid.NewGuid().ToString("N"), printSize, applyBorder ?? true)!;
        if ((quantity ?? 1) > 0) f = s.AddFulfillment(post, quantity ?? 1);
    }
    await hub.Clients.Clients(s.Connections(eventId)).SendAsync("PostCreated", new PostCreatedMessage(post.Model));
    if (f != null) await PushFulfillment(post, f, s, hub);
    return Results.Ok(post.Model);
});
app.MapPost("admin/posts/{postId:guid}/fulfillments", async (Guid postId, int? quantity, Store s, IHubContext<MessagesHub> hub) =>
{
    PostRow? post; FulfillmentReadModel f;
    lock (s)
    {
        if (!s.Posts.TryGetValue(postId, out post)) return Results.NotFound();
        f = s.AddFulfillment(post, quantity ?? 1);
    }
    await PushFulfillment(post, f, s, hub);
    return Results.Ok(f);
});
app.MapGet("admin/posts", (Store s) => { lock (s) return s.Posts.Values.Select(p => new { p.EventId, Post = p.Model }).ToList(); });
app.MapPost("admin/qrcode", async (string? uri, Guid? nodeId, HttpRequest req, Store s, IHubContext<MessagesHub> hub) =>
{
    var connections = s.Connections(nodeId, nodeId == null);
    await hub.Clients.Clients(connections).SendAsync("PrintQRCode", new PrintQRCodeMessage(uri ?? $"{req.Scheme}://{req.Host}/"));
    return Results.Ok(new { sentTo = connections.Count });
});
app.MapPost("admin/watermarks", async (HttpRequest req, Store s) =>
{
    var bytes = await Store.ReadBody(req);
    var id = Guid.NewGuid().ToString("N");
    lock (s) s.Watermarks[id] = bytes;
    return Results.Ok(new { id });
});
app.MapGet("admin/metrics", (Store s) => { lock (s) return s.Metrics.ToList(); });

app.Run();

static async Task<IResult> SetActivated(string key, bool activated, Store s, IHubContext<MessagesHub> hub)
{
    NodeRow? node;
    lock (s)
    {
        node = s.FindNode(key);
        if (node == null) return Results.NotFound();
        node.Model.Activated = activated;
        node.Model.ActivationCode = activated ? "" : Store.NewCode();
        node.Model.CompanyId = activated ? Store.Company : null;
    }
    if (!string.IsNullOrEmpty(node.Node.ConnectionId))
        await hub.Clients.Client(node.Node.ConnectionId).SendAsync(activated ? "NodeActivated" : "NodeDeactivated",
            activated ? new NodeActivatedMessage(node.Model.NodeId, true) : new NodeDeactivatedMessage(node.Model.NodeId));
    return Results.Ok(node.Model);
}

static async Task PushFulfillment(PostRow post, FulfillmentReadModel f, Store s, IHubContext<MessagesHub> hub) =>
    await hub.Clients.Clients(s.Connections(post.EventId)).SendAsync("FulfillmentCreated", new FulfillmentCreatedMessage(
        post.EventId, post.Model.LocationId, post.Model.PostId, post.Model, f.FulfillmentId, post.Model.TrackingId, post.Model.ExternalId, f.Quantity));

sealed class MessagesHub : Hub;

sealed class NodeRow { public NodeReadModel Model; public Node Node; public List<DeviceReadModel> Devices = []; }
sealed class EventRow { public EventReadModel Model; public Guid? NodeId; }
sealed class TemplateRow { public TemplateReadModel Model; public string[] Sizes; public byte[]? Png; }
sealed class PostRow { public PostReadModel Model; public Guid EventId; }

sealed class Store
{
    public const string Company = "stand-in-company";
    public readonly Dictionary<Guid, NodeRow> Nodes = [];
    public readonly Dictionary<Guid, EventRow> Events = [];
    public readonly Dictionary<Guid, TemplateRow> Templates = [];
    public readonly Dictionary<Guid, PostRow> Posts = [];
    public readonly Dictionary<string, byte[]> Photos = [], Watermarks = [];
    public readonly List<MetricsRow> Metrics = [];
    private int _displayId;

    public static string NewCode() => Random.Shared.Next(100000, 1000000).ToString();

    public NodeRow? FindNode(string key) =>
        Nodes.Values.FirstOrDefault(n => n.Model.NodeId.ToString() == key || (n.Model.ActivationCode != "" && n.Model.ActivationCode == key));

    // The connections of the activated nodes an event is for (all of them for an event without a node).
    public List<string> Connections(Guid eventId)
    {
        lock (this) return Events.TryGetValue(eventId, out var ev) ? Connections(ev.NodeId, ev.NodeId == null) : [];
    }

    public List<string> Connections(Guid? nodeId, bool all)
    {
        lock (this)
            return Nodes.Values.Where(n => n.Model.Activated && (all || n.Model.NodeId == nodeId) && !string.IsNullOrEmpty(n.Node.ConnectionId))
                .Select(n => n.Node.ConnectionId).ToList();
    }

    public TemplateRow AddTemplate(string? name, string? sizes, byte[]? png)
    {
        var t = new TemplateRow
        {
            Model = new TemplateReadModel { TemplateId = Guid.NewGuid(), Name = name ?? "Frame", Definitions = [], Categories = [] },
            Sizes = (sizes ?? "4x6,5x7,6x8,8x10,6x6,8x8").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries),
            Png = png
        };
        return Templates[t.Model.TemplateId] = t;
    }

    public PostRow? AddPost(Guid eventId, Guid locationId, byte[] photo, string sourceId, string trackingId, string? printSize, bool applyBorder)
    {
        if (!Events.TryGetValue(eventId, out var ev) || ev.Model.Locations.All(l => l.LocationId != locationId)) return null;
        var photoId = Guid.NewGuid().ToString("N");
        Photos[photoId] = photo;
        var post = new PostRow
        {
            EventId = eventId,
            Model = new PostReadModel
            {
                PostId = Guid.NewGuid(), LocationId = locationId, SourceId = sourceId, TrackingId = trackingId, ExternalId = photoId,
                Type = Post.Types.Photo, Status = Post.Statuses.Visible, CreatedOn = DateTime.UtcNow, Fulfillments = [],
                DisplayId = ++_displayId, ApplyBorder = applyBorder, PrintSize = printSize
            }
        };
        return Posts[post.Model.PostId] = post;
    }

    public FulfillmentReadModel AddFulfillment(PostRow post, int quantity)
    {
        var f = new FulfillmentReadModel
        {
            FulfillmentId = Guid.NewGuid(), PostId = post.Model.PostId, Quantity = quantity, Status = Fulfillment.Statuses.Pending,
            PreferredPrintSize = post.Model.PrintSize ?? ""
        };
        post.Model.Fulfillments.Add(f);
        return f;
    }

    public static IResult Bytes(Store s, Dictionary<string, byte[]> from, string id)
    {
        lock (s)
            return from.TryGetValue(id, out var b)
                ? Results.File(b, b.AsSpan().StartsWith("\x89PNG"u8) ? "image/png" : "image/jpeg")
                : Results.NotFound();
    }

    public static async Task<byte[]> ReadBody(HttpRequest req)
    {
        using var ms = new MemoryStream();
        await req.Body.CopyToAsync(ms);
        return ms.ToArray();
    }
}

// A plain template PNG made here: a coloured frame around a transparent middle, 100 pixels an inch.
static class Png
{
    public static string[] Orientations(string size) =>
        Inches(size) is (var a, var b) && a == b ? [Template.Orientations.Square] : [Template.Orientations.Landscape, Template.Orientations.Portrait];

    static (double, double)? Inches(string size) =>
        size.Split('x') is [var a, var b] && double.TryParse(a, System.Globalization.CultureInfo.InvariantCulture, out var x)
            && double.TryParse(b, System.Globalization.CultureInfo.InvariantCulture, out var y) ? (x, y) : null;

    public static byte[] Frame(string size, string orientation)
    {
        var (a, b) = Inches(size) ?? (4, 6);
        int lo = (int)(Math.Min(a, b) * 100), hi = (int)(Math.Max(a, b) * 100);
        int w = orientation == Template.Orientations.Landscape ? hi : lo, h = orientation == Template.Orientations.Landscape ? lo : hi;
        int border = Math.Max(1, lo / 20), stride = w * 4 + 1;
        var raw = new byte[h * stride];
        for (var y = 0; y < h; y++)
            for (var x = 0; x < w; x++)
                if (x < border || y < border || x >= w - border || y >= h - border)
                    new byte[] { 30, 60, 120, 255 }.CopyTo(raw, y * stride + 1 + x * 4);
        using var z = new MemoryStream();
        using (var zs = new ZLibStream(z, CompressionLevel.Optimal)) zs.Write(raw);
        var header = new byte[13];
        BinaryPrimitives.WriteInt32BigEndian(header, w);
        BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(4), h);
        (header[8], header[9]) = (8, 6); // 8 bits, RGBA
        using var png = new MemoryStream();
        png.Write([137, 80, 78, 71, 13, 10, 26, 10]);
        Chunk(png, "IHDR", header);
        Chunk(png, "IDAT", z.ToArray());
        Chunk(png, "IEND", []);
        return png.ToArray();
    }

    static void Chunk(Stream s, string type, byte[] data)
    {
        var buf = new byte[data.Length + 12];
        BinaryPrimitives.WriteInt32BigEndian(buf, data.Length);
        Encoding.ASCII.GetBytes(type).CopyTo(buf, 4);
        data.CopyTo(buf, 8);
        uint crc = 0xFFFFFFFF;
        foreach (var c in buf.AsSpan(4, data.Length + 4))
        {
            crc ^= c;
            for (var k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
        }
        BinaryPrimitives.WriteUInt32BigEndian(buf.AsSpan(data.Length + 8), ~crc);
        s.Write(buf);
    }
}
