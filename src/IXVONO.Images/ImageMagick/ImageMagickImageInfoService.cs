/*
 * Reads an image file's metadata through MagickImageInfo and fills an ImageInfoModel with its
 * size, color space family, EXIF orientation and format. It does not throw for a bad file: a null,
 * empty or missing path returns a default model, and a read failure is logged through the injected
 * logger, returning whatever was filled before the failure.
 */
using ImageMagick;
using Microsoft.Extensions.Logging;

namespace IXVONO.Images.ImageMagick
{
    public sealed class ImageMagickImageInfoService : IImageInfoService
    {
        readonly ILogger<IImageInfoService> _logger;

        public ImageMagickImageInfoService(ILogger<IImageInfoService> logger)
        {
            _logger = logger;
        }

        public ImageInfoModel GetImageInfo(string filename)
        {
            var model = new ImageInfoModel();

            if (string.IsNullOrEmpty(filename) || !File.Exists(filename))
            {
                return model;
            }

            try
            {
                var imageInfo = new MagickImageInfo(filename);

                if (imageInfo != null)
                {
                    model.Width = (int)imageInfo.Width;
                    model.Height = (int)imageInfo.Height;

                    if (imageInfo.ColorSpace == ColorSpace.CMY ||
                        imageInfo.ColorSpace == ColorSpace.CMYK)
                    {
                        model.ColorSpace = ImageColorSpace.Cmy;
                    }
                    else
                    {
                        model.ColorSpace = ImageColorSpace.Rgb;
                    }

                    model.Orientation = (int)imageInfo.Orientation;

                    // Orientations 5 to 8 involve a 90-degree turn, so width and height are
                    // swapped to give the displayed size; for example, a 4000x3000 image with
                    // orientation 6 reports 3000x4000.
                    if (model.Orientation >= 5 && model.Orientation <= 8)
                    {
                        model.Width = (int)imageInfo.Height;
                        model.Height = (int)imageInfo.Width;
                    }

                    // HEIC and HEIF both map to Heic and PNG maps to Png; any other format, GIF or
                    // BMP included, is reported as Jpeg.
                    switch (imageInfo.Format)
                    {
                        case MagickFormat.Heic:
                        case MagickFormat.Heif:
                            {
                                model.ImageFormat = ImageFormat.Heic;
                                break;
                            }
                        case MagickFormat.Png:
                            {
                                model.ImageFormat = ImageFormat.Png;
                                break;
                            }
                        default:
                            {
                                model.ImageFormat = ImageFormat.Jpeg;
                                break;
                            }
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.LogError($"Failed to get image info exception {ex}");
            }

            return model;
        }
    }
}
