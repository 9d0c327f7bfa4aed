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
                var magickCodec = new MagickImageInfo(filename);

                if (magickCodec != null)
                {
                    model.Width = (int)magickCodec.Width;
                    model.Height = (int)magickCodec.Height;

                    if (magickCodec.ColorSpace == global::ImageMagick.ColorSpace.CMY ||
                        magickCodec.ColorSpace == global::ImageMagick.ColorSpace.CMYK)
                    {
                        model.ColorSpace = ImageColorSpace.Cmy;
                    }
                    else
                    {
                        model.ColorSpace = ImageColorSpace.Rgb;
                    }

                    model.Orientation = (int)magickCodec.Orientation;

                    if (model.Orientation >= 5 && model.Orientation <= 8)
                    {
                        model.Width = (int)magickCodec.Height;
                        model.Height = (int)magickCodec.Width;
                    }

                    switch (magickCodec.Format)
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
