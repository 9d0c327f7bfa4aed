/*
 * Adapts the LitePrint image library to the application's IImageService. Each operation loads the
 * file through IImageFactory and then uses the library's image service. Color correction applies
 * the settings from ColorSettings, and cropping looks up the target size for a print size through
 * the printers repository. Both async methods catch any exception, log it and return null, so
 * callers must handle a null result. GetImageDimensions has no handler, so its exceptions reach
 * the caller.
 */
using HotFolderPrint.Application;
using HotFolderPrint.Application.Common;
using HotFolderPrint.Application.Images;
using HotFolderPrint.Application.Print;
using HotFolderPrint.Application.Printers.Repositories;
using HotFolderPrint.Application.Settings;
using Microsoft.Extensions.Logging;
using IXVONO.Images;
using ImageInfoModel = IXVONO.Images.ImageInfoModel;

namespace HotFolderPrint.Adapters.LitePrint.Image;

public class ImageService : IImageService
{
    private IImageFactory _imageFactory;
    private global::LitePrint.IImageService _imageService;
    private IPrintersRepository _printers;
    private ILogger<IImageService> _logger;

    public ImageService(IImageFactory imageFactory, global::LitePrint.IImageService imageService, IPrintersRepository printers, ILogger<IImageService> logger)
    {
        _imageFactory = imageFactory;
        _imageService = imageService;
        _printers = printers;
        _logger = logger;
    }

    public async Task<IImage?> ColorCorrectImageAsync(string filePath, ColorSettings colorSettings)
    {
        try
        {
            IImage image = await _imageFactory.CreateAsync(filePath);

            // Auto color runs first and replaces the image with the returned one, so the manual
            // adjustments below are applied on top of its result.
            if (colorSettings.AutoColor)
            {
                image = _imageService.ApplyAutoColor(image);
            }

            // The adjustments are applied in a fixed order: channel colorize, then brightness,
            // contrast and saturation.
            image.Colorize(colorSettings.Red, colorSettings.Green, colorSettings.Blue);
            image.Brightness(colorSettings.Brightness);
            image.Contrast(colorSettings.Contrast);
            image.Saturation(colorSettings.Saturation);

            return image;
        }
        catch (Exception e)
        {
            // The exception is interpolated into the message text rather than passed as the
            // exception argument, so its type, message and stack trace end up in the log message
            // string.
            _logger.LogError($"Failed to apply color settings image from the file {e}");
        }

        return null;
    }

    public async Task<IImage?> CropImageAsync(string filename, string printSize)
    {
        try
        {
            IImage image = await _imageFactory.CreateAsync(filename);

            // The crop width and height come from the printer configuration for the given print
            // size string, not from the image itself.
            CropDefinition cropDefinition = _printers.GetPrinterCroppingDefinition(printSize);
            _imageService.GetCroppedImage(image, cropDefinition.Width, cropDefinition.Height);

            return image;
        }
        catch (Exception e)
        {
            _logger.LogError($"Failed to crop the image {e}");
        }

        return null;
    }

    public ImageDimensions GetImageDimensions(string filename)
    {
        var contentDetails = _imageService.GetImageInfo(filename);
        // Equal sides give Square; otherwise the taller side decides, e.g. 1200 wide by 1800 high
        // gives Portrait, and 1800 by 1200 gives Landscape.
        ImageOrientation orientation = contentDetails.Height == contentDetails.Width ? ImageOrientation.Square :
            (contentDetails.Height > contentDetails.Width ? ImageOrientation.Portrait : ImageOrientation.Landscape);

        return new ImageDimensions(contentDetails.Width, contentDetails.Height, orientation);
    }
}
