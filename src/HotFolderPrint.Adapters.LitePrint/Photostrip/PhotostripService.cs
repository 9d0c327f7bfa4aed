/*
 * Turns a single photo into a strip image by tiling it across a print-sized canvas and overwriting
 * the photo's own file with the result, saved as JPEG at quality 85. The canvas takes the print
 * size's width and height, swapped when the photo's orientation disagrees with the print's or when
 * the size is s4x2_3. GetPhotostripPrintSize finds the print size to use by mapping a strip name
 * to a matching size from the printers repository. Any failure while building the image is logged
 * and reported as false instead of being thrown.
 */
using IXVONO.Images;
using HotFolderPrint.Application;
using HotFolderPrint.Application.Images;
using HotFolderPrint.Application.PartyPrint.Photos;
using HotFolderPrint.Application.Printers;
using HotFolderPrint.Application.Printers.Repositories;
using Microsoft.Extensions.Logging;
using LitePrintSize = LitePrint.PrintSize;

namespace HotFolderPrint.Adapters.LitePrint.Photostrip;

/// <summary>
/// Service to test the photostrip
/// </summary>
public class PhotostripService : IPhotostripService
{
    private readonly IPrintersRepository _printersRepository;
    private readonly IImageFactory _imageFactory;
    private readonly IImageService _imageService;
    private readonly ILogger<IPhotostripService> _logger;

    /// <summary>
    /// Creates an instance of the service.
    /// </summary>
    public PhotostripService(IPrintersRepository printersRepository, IImageFactory imageFactory, IImageService imageService, ILogger<IPhotostripService> logger)
    {
        _printersRepository = printersRepository;
        _imageFactory = imageFactory;
        _imageService = imageService;
        _logger = logger;
    }

    /// <summary>
    /// Creates a image of the size of the photo.
    /// </summary>
    public bool CreatePhotostripImage(PhotoModel photo, PrintSize printSize)
    {
        try
        {
            // Throwing here lands in the method's own catch, so a missing file name is logged and
            // returns false like every other failure.
            if (photo.ImageFilename == null)
            {
                throw new Exception("ImageFileName is null - Photo cannot be loaded");
            }

            // Dimensions are read from the file before it is loaded and are used only to decide
            // the canvas orientation.
            var imageDimensions = _imageService.GetImageDimensions(photo.ImageFilename);
            var imageWidth = imageDimensions.Width;
            var imageHeight = imageDimensions.Height;

            var printWidth = printSize.ImageWidth;
            var printHeight = printSize.ImageHeight;

            // Example: print size 1200x1800 (portrait) with a 1800x1200 photo fires the second
            // test, so the canvas becomes 1800x1200. A square photo or square print fires neither
            // of the first two tests.
            if ((printSize.ImageWidth > printSize.ImageHeight && imageWidth < imageHeight) ||
                (printSize.ImageWidth < printSize.ImageHeight && imageWidth > imageHeight) ||
                printSize.Size == LitePrintSize.s4x2_3.ToString())
            {
                printWidth = printSize.ImageHeight;
                printHeight = printSize.ImageWidth;
            }

            using var photoImage = _imageFactory.Create(photo.ImageFilename, IXVONO.Images.PixelFormat.XRGB);
            using var result = _imageFactory.Create(printWidth, printHeight, IXVONO.Images.PixelFormat.XRGB);

            // This branch uses the loaded image's size, not imageDimensions. Example: a 600x1800
            // photo on an 1800-wide canvas is drawn at x = 0, 600 and 1200, giving three copies. A
            // photo at least as wide as the canvas is drawn once at 0.
            if (photoImage.Width < photoImage.Height)
            {
                for (var i = 0; i < result.Width; i += photoImage.Width)
                {
                    result.DrawImage(photoImage, i, 0);
                }
            }
            else
            {
                for (var i = 0; i < result.Height; i += photoImage.Height)
                {
                    result.DrawImage(photoImage, 0, i);
                }
            }

            // The strip replaces the source photo on disk, so the original pixels are no longer
            // available after a successful call.
            result.SaveAsJpeg(photo.ImageFilename, 85);
        }
        catch (Exception e)
        {
            _logger.LogError($"PhotostripService::CreatePhotostripImage() exception {e}");
            return false;
        }

        return true;
    }

    /// <summary>
    /// Returns the 6X2 print size.
    /// </summary>
    public PrintSize? GetPhotostripPrintSize(string printSize)
    {
        // Printers and their sizes are searched in repository order, and the first match is
        // returned. s6x2 maps to s4x2 and s6x2r to s4x2r. Any other requested name, or no matching
        // size, gives null.
        var printSizes = _printersRepository.GetAvailablePrintSizes();

        foreach (var printerSize in printSizes)
        {
            foreach (var size in printerSize.PrintSizes)
            {
                if (printSize == LitePrintSize.s6x2.ToString())
                {
                    if (size.Size == LitePrintSize.s4x2.ToString())
                    {
                        return size;
                    }
                }

                if (printSize == LitePrintSize.s6x2r.ToString())
                {
                    if (size.Size == LitePrintSize.s4x2r.ToString())
                    {
                        return size;
                    }
                }
            }
        }

        return null;

    }
}
