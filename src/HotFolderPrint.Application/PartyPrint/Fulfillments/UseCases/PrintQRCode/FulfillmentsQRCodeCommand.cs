/*
 * Prints a QR code for an access URI. The handler reads the default template print size and
 * fetches a QR code template for it through the mediator. It renders the URI as a PNG QR image,
 * shrinks it if it exceeds the template's image area, and draws it at the template's offset. It
 * saves the result as a JPEG under the local Images directory and sends a one-copy print job with
 * the current color settings. Missing inputs end the handler quietly, and exceptions are logged
 * rather than passed to the caller.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using IXVONO.Images;
using HotFolderPrint.Application.FileSystem;
using HotFolderPrint.Application.FileSystem.UseCases.QRCodeTemplates;
using HotFolderPrint.Application.Print;
using HotFolderPrint.Application.Printers.Repositories;
using HotFolderPrint.Application.Settings;
using MediatR;
using Microsoft.Extensions.Logging;

namespace HotFolderPrint.Application.PartyPrint.Fulfillments.UseCases.PrintQRCode
{
    public sealed class FulfillmentsQRCodeCommand(string accessUri) : IRequest
    {
        public string AccessUri { get; } = accessUri;
    }

    internal class FulfillmentsQRCodeCommandHandler(
        IMediator mediator,
        IFileSystemRepository fileSystemRepository,
        IPrintersRepository printers,
        IPrintRepository printRepository,
        IColorSettingsRepository colorSettings,
        IImageFactory imageFactory,
        FileSystemConfiguration config,
        ILogger<FulfillmentsQRCodeCommandHandler> logger) : IRequestHandler<FulfillmentsQRCodeCommand>
    {
        private readonly IMediator _mediator = mediator;
        private readonly IFileSystemRepository _fileSystemRepository = fileSystemRepository;
        private readonly IPrintersRepository _printers = printers;
        private readonly IPrintRepository _printRepository = printRepository;
        private readonly IColorSettingsRepository _colorSettings = colorSettings;
        private readonly IImageFactory _imageFactory = imageFactory;
        private readonly FileSystemConfiguration _config = config;
        private readonly ILogger<FulfillmentsQRCodeCommandHandler> _logger = logger;

        public async Task Handle(FulfillmentsQRCodeCommand request, CancellationToken cancellationToken)
        {
            try
            {
                // Without a default template size nothing is printed and nothing is logged.
                var printSize = _printers.GetTemplateDefaultPrintSize();
                if (string.IsNullOrEmpty(printSize))
                {
                    return;
                }
                var archivedTemplate = await _mediator.Send(new QRCodeTemplatesCommand(printSize));
                // The template must be present in the result and also exist on disk. Otherwise the
                // handler stops without printing.
                if(archivedTemplate == null || string.IsNullOrEmpty(archivedTemplate.TemplateFilename) || !File.Exists(archivedTemplate.TemplateFilename))
                {
                    return;
                }

                // This value is passed to GetGraphic as pixels per module. For s8x10 and sA4 each
                // module is 21 pixels instead of 20, so the code image is 5 percent wider.
                int size = (printSize == "s8x10" || printSize == "sA4") ? 21 : 20;
                // Generate the QRCode
                using var imageQrcode = _imageFactory.Create(new MemoryStream(GenerateQrcode(request.AccessUri, size)), IXVONO.Images.PixelFormat.Bgr24);
                // Shrink the QR code if it is larger than the template area
                if (imageQrcode.Width > archivedTemplate.ImageWidth || imageQrcode.Height > archivedTemplate.ImageHeight)
                    imageQrcode.Resize(Math.Min(archivedTemplate.ImageWidth, archivedTemplate.ImageHeight));
                // Before this point the QR image was resized using the smaller of the template
                // area's width and height, for example 500 for a 600 by 500 area.
                using var imageTemplate = _imageFactory.Create(archivedTemplate.TemplateFilename, IXVONO.Images.PixelFormat.Bgr24);
                imageTemplate.DrawImage(imageQrcode, archivedTemplate.ImageX, archivedTemplate.ImageY);
                // The tick count makes the file name vary per call. An empty path skips both
                // saving and printing.
                var filename = _fileSystemRepository.GetLocalFilePath("Images", $"qrcode-{DateTime.Now.Ticks}.jpg");
                if (!string.IsNullOrEmpty(filename))
                {
                    // JPEG quality 85 on the 0 to 100 scale.
                    imageTemplate.SaveAsJpeg(filename, 85);
                    var settings = await _colorSettings.GetAsync();
                    // The job id is a fresh GUID, with one copy and no template or archive
                    // directory set.
                    _printRepository.Print(new PrintModel(Guid.NewGuid().ToString(), printSize, filename)
                    {
                        Copies = 1,
                        Brightness = settings.Brightness,
                        Contrast = settings.Contrast,
                        Saturation = settings.Saturation,
                        Red = settings.Red,
                        Green = settings.Green,
                        Blue = settings.Blue,
                        AutoColor = settings.AutoColor,
                        DeleteImage = true
                    });
                }
            }
            catch (Exception ex)
            {
                // Any failure while loading, drawing, saving or printing ends up here as a logged
                // error, and the caller is not informed.
                _logger.LogError($"QRCodeCommandHandler::Handle() exception {ex}");
            }
        }

        /// <summary>
        /// Encodes the URL at QR error correction level Q, which can recover roughly 25 percent of
        /// damaged codewords. Returns PNG bytes drawn with size pixels per module.
        /// </summary>
        private byte[] GenerateQrcode(string url, int size)
        {
            using QRCoder.QRCodeGenerator qrGenerator = new QRCoder.QRCodeGenerator();
            using QRCoder.QRCodeData qrCodeData = qrGenerator.CreateQrCode(url, QRCoder.QRCodeGenerator.ECCLevel.Q);
            using QRCoder.PngByteQRCode qrCode = new QRCoder.PngByteQRCode(qrCodeData);
            return qrCode.GetGraphic(size);
        }
    }
}
