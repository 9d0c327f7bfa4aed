/*
 * Queues a party print photo for download. The handler first checks that printer capabilities are
 * available and only then hands the photo to the photo queue service. The work is synchronous, so
 * both paths return an already completed task.
 */
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using Microsoft.Extensions.Logging;
using HotFolderPrint.Application.PartyPrint.Photos;
using HotFolderPrint.Application.PartyPrint.PrinterCapabilities;

namespace HotFolderPrint.Application.PartyPrint.Fulfillments.UseCases.Download
{
    public sealed class FulfillmentsDownloadPhotoCommand : IRequest
    {
        public PhotoModel Photo { get; }
        public FulfillmentsDownloadPhotoCommand(PhotoModel photo) => Photo = photo;
    }


    internal class FulfillmentsDownloadPhotoCommandHandler(
         IPhotoQueueService photoQueueService,
         IPrinterCapabilitiesRepository printerCapabilitiesRepository,
        ILogger<FulfillmentsDownloadPhotoCommandHandler> logger
        ) : IRequestHandler<FulfillmentsDownloadPhotoCommand>
    {
        private readonly IPhotoQueueService _photoQueueService = photoQueueService;
        private readonly IPrinterCapabilitiesRepository _printerCapabilitiesRepository = printerCapabilitiesRepository;
        private readonly ILogger<FulfillmentsDownloadPhotoCommandHandler> _logger = logger;

        public Task Handle(FulfillmentsDownloadPhotoCommand request, CancellationToken cancellationToken)
        {
            // Without printer capabilities the photo is not queued. The failure is only logged,
            // and the caller gets a completed task rather than an exception.
            if (_printerCapabilitiesRepository.GetPrinterCapabilities() == null)
            {
                _logger.LogError("FulfillmentsDownloadPhotoCommand::Handle() unable to get the printer capabilities");
                return Task.CompletedTask;
            }

            _photoQueueService.AddToDownloadQueue(request.Photo);
            return Task.CompletedTask;
        }
    }
}
