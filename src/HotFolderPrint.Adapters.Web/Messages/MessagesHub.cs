using HotFolderPrint.Application.FileSystem;
using HotFolderPrint.Application.Messages;
using HotFolderPrint.Application.PartyPrint.Events;
using HotFolderPrint.Application.PartyPrint.Fulfillments.UseCases.Download;
using HotFolderPrint.Application.PartyPrint.Fulfillments.UseCases.PrintQRCode;
using HotFolderPrint.Application.PartyPrint.Nodes.UseCases;
using HotFolderPrint.Application.PartyPrint.Photos;
using HotFolderPrint.Application.PartyPrint.Posts;
using HotFolderPrint.Application.PartyPrint.PrinterCapabilities;
using HotFolderPrint.Application.PartyPrint.Settings;
using HotFolderPrint.Application.Printers.Repositories;
using HotFolderPrint.Application.Printers.UseCases.PrinterStatusChanged;
using HotFolderPrint.Web.Api.V3_0;
using HotFolderPrint.Web.Common.ReadModels;
using MediatR;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace HotFolderPrint.Adapters.Web.Messages;

// Connects to the server's messages and hands them to the application's handlers.
internal sealed class MessagesHub : IMessagesHub
{
    private readonly IHotFolderPrintWeb _hotFolderPrintWeb;
    private readonly IServiceScopeFactory _scopeFactory;
    private readonly ILogger<IMessagesHub> _logger;

    public MessagesHub(IHotFolderPrintWeb hotFolderPrintWeb, IServiceScopeFactory scopeFactory, ILogger<IMessagesHub> logger)
    {
        _hotFolderPrintWeb = hotFolderPrintWeb;
        _scopeFactory = scopeFactory;
        _logger = logger;
    }

    public Task InitializeAsync()
    {
        var messages = _hotFolderPrintWeb.Messages;

        messages.NodeActivated += (_, e) => Run(async sp =>
        {
            await sp.GetRequiredService<IMediator>().Publish(new NodeActivatedEvent(e.NodeId));
            await RefreshAsync(sp);
        });
        messages.NodeDeactivated += (_, e) => Run(sp => sp.GetRequiredService<IMediator>().Publish(new NodeDeactivatedEvent(e.NodeId)));
        messages.DeviceInformation += (_, e) => Run(sp =>
        {
            sp.GetRequiredService<IPrinterCapabilitiesRepository>().UpdateCapabilities(e.SerialNumber, e.PrintSize, e.Overcoat, e.Icm, null);
            return Task.CompletedTask;
        });
        messages.FulfillmentCreated += (_, e) => Run(sp => Download(sp, e.Post, e.FulfillmentId, e.Quantity));
        messages.PostResultSet += (_, posts) => Run(async sp =>
        {
            foreach (var post in posts)
                foreach (var fulfillment in post.Fulfillments)
                    await Download(sp, post, fulfillment.FulfillmentId, fulfillment.Quantity);
        });
        messages.PrintQRCode += (_, e) => Run(sp => sp.GetRequiredService<IMediator>().Send(new FulfillmentsQRCodeCommand(e.AccessUri)));

        // Not awaited: without the server the client keeps trying while the program goes on.
        _ = messages.InitializeAsync((_, _) => Run(async sp =>
        {
            await sp.GetRequiredService<IMediator>().Send(new AutoRegisterNodeCommand());
            await RefreshAsync(sp);
        }));

        return Task.CompletedTask;
    }

    public async Task ShutdownAsync()
    {
        await _hotFolderPrintWeb.Messages.DisconnectAsync();
    }

    // The node's event into the settings, its printers to the server, then the open fulfilments.
    private static async Task RefreshAsync(IServiceProvider sp)
    {
        var ev = await sp.GetRequiredService<IEventsRepository>().GetAsync();
        await sp.GetRequiredService<IPartyPrintSettingsRepository>()
            .UpdateEventAsync(ev.EventId, ev.EventName, ev.LocationId, ev.TemplateId, ev.WatermarkId, ev.AutoPrint, ev.Paywall);

        await sp.GetRequiredService<IMediator>().Publish(new PrinterListChangedEvent(sp.GetRequiredService<IPrintersRepository>().GetPrinters()));

        await sp.GetRequiredService<IPostsRepository>().RequestListAsync();
    }

    private static Task Download(IServiceProvider sp, PostReadModel post, Guid fulfillmentId, int quantity)
    {
        var filename = sp.GetRequiredService<IFileSystemRepository>().GetLocalFilePath(Directories.PartyPrint, $"{fulfillmentId}_{post.ExternalId}.jpg");

        return sp.GetRequiredService<IMediator>().Send(new FulfillmentsDownloadPhotoCommand(new PhotoModel
        {
            ImageFilename = filename,
            PrintSize = post.PrintSize,
            FulfillmentId = fulfillmentId,
            Quantity = quantity,
            ApplyBorder = post.ApplyBorder,
            PostId = post.PostId
        }));
    }

    private async void Run(Func<IServiceProvider, Task> handle)
    {
        try
        {
            using var scope = _scopeFactory.CreateScope();
            await handle(scope.ServiceProvider);
        }
        catch (Exception e)
        {
            _logger.LogError($"MessagesHub exception {e}");
        }
    }
}
