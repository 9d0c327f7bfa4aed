using HotFolderPrint.Application.PartyPrint.Photos;
using HotFolderPrint.Application.Print;
using MediatR;

namespace HotFolderPrint.Adapters.Web.Photos;

// Reports a party-print job's end (printed or failed) to the server.
internal sealed class PrintModelStatusChangedSetFulfillmentStatusHandler : INotificationHandler<PrintModelStatusChangedEvent>
{
    private readonly IPhotoQueueService _photoQueueService;

    public PrintModelStatusChangedSetFulfillmentStatusHandler(IPhotoQueueService photoQueueService)
    {
        _photoQueueService = photoQueueService;
    }

    public async Task Handle(PrintModelStatusChangedEvent notification, CancellationToken cancellationToken)
    {
        await _photoQueueService.SetPrintModelStatus(notification.PrintModel);
    }
}
