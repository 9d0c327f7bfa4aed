/*
 * Prints one party print photo. The handler requires printer capabilities and an existing image
 * file. For s6x2 and s6x2r it switches to a photostrip print size and builds the strip image
 * first. It then sends a print job with the current color settings, an optional border template
 * and an archive directory obtained through the mediator. It returns true once the job is handed
 * to the print repository, and false when any precondition or the photostrip step fails.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using Microsoft.Extensions.Logging;
using HotFolderPrint.Application.Common;
using HotFolderPrint.Application.FileSystem.UseCases.Archive;
using HotFolderPrint.Application.PartyPrint.PrinterCapabilities;
using HotFolderPrint.Application.PartyPrint.Photos;
using HotFolderPrint.Application.PartyPrint.Settings;
using HotFolderPrint.Application.PartyPrint.Templates;
using HotFolderPrint.Application.Print;
using HotFolderPrint.Application.Printers;
using HotFolderPrint.Application.Printers.Repositories;
using HotFolderPrint.Application.Settings;

namespace HotFolderPrint.Application.PartyPrint.Fulfillments.UseCases.Photo
{
    public sealed class FulfillmentsPhotoCommand : IRequest<bool>
    {
        public PhotoModel Photo { get; }
        public FulfillmentsPhotoCommand(PhotoModel photo) => Photo = photo;
    }

    internal class FulfillmentsPhotoCommandHandler(
         IPrintRepository printRepository,
         IPrintersRepository printersRepository,
         ITemplatesRepository templatesRepository,
         IPrinterCapabilitiesRepository printerCapabilitiesRepository,
         IPartyPrintSettingsRepository partyPrintSettingsRepository,
         IColorSettingsRepository colorSettings,
         IImageService imageService,
         IPhotostripService photostripService,
         IMediator mediator,
         ILogger<FulfillmentsPhotoCommandHandler> logger
         ) : IRequestHandler<FulfillmentsPhotoCommand, bool>
    {
        private readonly IPrintRepository _printRepository = printRepository;
        private readonly IPrintersRepository _printersRepository = printersRepository;
        private readonly ITemplatesRepository _templatesRepository = templatesRepository;
        private readonly IPrinterCapabilitiesRepository _printerCapabilitiesRepository = printerCapabilitiesRepository;
        private readonly IPartyPrintSettingsRepository _partyPrintSettingsRepository = partyPrintSettingsRepository;
        private readonly IColorSettingsRepository _colorSettingsRepository = colorSettings;
        private readonly IImageService _imageService = imageService;
        private readonly IPhotostripService _photostripService = photostripService;
        private readonly IMediator _mediator = mediator;
        private readonly ILogger<FulfillmentsPhotoCommandHandler> _logger = logger;

        public async Task<bool> Handle(FulfillmentsPhotoCommand request, CancellationToken cancellationToken)
        {
            var printerCapabilities = _printerCapabilitiesRepository.GetPrinterCapabilities();
            if (printerCapabilities == null)
            {
                _logger.LogError("FulfillmentsPhotoCommandHandler::Handle() unable to get the printer capabilities");
                return false;
            }

            // A null or empty filename and a missing file are both rejected without a log entry,
            // and the handler returns false.
            if (string.IsNullOrEmpty(request.Photo.ImageFilename) || !File.Exists(request.Photo.ImageFilename))
            {
                return false;
            }

            // The size starts as the printer's current size, and only photostrip sizes replace it.
            // The archive command and the template lookup below still use the printer's own size,
            // not this one.
            var printSize = printerCapabilities.PrintSize;
            // Create photostrips
            if (request.Photo.PrintSize is "s6x2" or "s6x2r")
            {
                // The photostrip service maps the photo's size code to a print size. A null result
                // stops the job before any strip image is built.
                var photostripPrintSize = _photostripService.GetPhotostripPrintSize(request.Photo.PrintSize);
                if (photostripPrintSize == null)
                {
                    _logger.LogInformation("FulfillmentService::Print() unable to get the photostrip print size");
                    return false;
                }
                printSize = photostripPrintSize.Size;
                // A false result from building the strip aborts the job without logging, and
                // nothing is printed.
                if (!_photostripService.CreatePhotostripImage(request.Photo, photostripPrintSize))
                {
                    return false;
                }
            }

            var settings = await _colorSettingsRepository.GetAsync();
            // Initializer expressions run before Print is called, so the template lookup and the
            // archive command finish first. If either throws, the exception propagates and no job
            // is sent. Without ApplyBorder the template is an empty string. With ApplyBorder it
            // can be null when no template is selected.
            _printRepository.Print(new PrintModel(request.Photo.FulfillmentId.ToString(), printSize, request.Photo.ImageFilename)
            {
                Copies = request.Photo.Quantity,
                TemplateFilename = request.Photo.ApplyBorder ? await GetTemplateFile(request.Photo, printerCapabilities) : "",
                Brightness = settings.Brightness,
                Contrast = settings.Contrast,
                Saturation = settings.Saturation,
                Red = settings.Red,
                Green = settings.Green,
                Blue = settings.Blue,
                AutoColor = settings.AutoColor,
                ArchiveImageDirectory = await _mediator.Send(new ArchiveImageCommand(printerCapabilities.PrintSize, request.Photo.ImageFilename, null)),
                ExternalId = request.Photo.PostId.ToString(),
                DeleteImage = true,
                Source = InputSource.PartyPrint
            });
            return true;
        }

        /// <summary>
        /// Returns null when the party print settings select no template. Otherwise it asks the
        /// templates repository for the printer's current size with the orientation key SQUARE,
        /// LANDSCAPE or PORTRAIT.
        /// </summary>
        private async Task<string?> GetTemplateFile(PhotoModel photoModel, PrinterCapabilitiesModel printerCapabilitiesModel)
        {
            var settings = await _partyPrintSettingsRepository.GetAsync();
            if (settings.TemplateId == Guid.Empty)
            {
                return null; // No template selected
            }

            var orientation = string.Empty;
            var availablePrintSizes = _printersRepository.GetAvailablePrintSizes();
            // Only the first printer entry that lists the current size is consulted. Equal image
            // width and height, for example 1800 by 1800, selects the square template. Any other
            // dimensions end the search at the break and fall back to the photo's orientation.
            foreach (var printerPrintSize in availablePrintSizes)
            {
                var printSize = printerPrintSize.PrintSizes.FirstOrDefault(x => x.Size == printerCapabilitiesModel.PrintSize);
                if (printSize != null)
                {
                    if (printSize.ImageWidth == printSize.ImageHeight)
                    {
                        return await _templatesRepository
                            .GetAsync(printerCapabilitiesModel.PrintSize, "SQUARE");
                    }
                    break;
                }
            }

            var imageDataModel = _imageService.GetImageDimensions(photoModel.ImageFilename);
            // Any orientation other than Landscape, a square photo included, is treated as
            // portrait here.
            if (imageDataModel.Orientation == ImageOrientation.Landscape)
                orientation = "LANDSCAPE";
            else
                orientation = "PORTRAIT";

            return await _templatesRepository.GetAsync(printerCapabilitiesModel.PrintSize, orientation);
        }
    }
}
