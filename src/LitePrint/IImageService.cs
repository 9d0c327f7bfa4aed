/*
 * Defines the image operations a print job relies on: cropping, colour adjustment, rotation,
 * borders, watermarks, thumbnails and metadata. Most adjustments return nothing, and
 * PrintJobModel.LoadImage relies on them changing the image it passes in. Resize, ApplyAutoColor
 * and the filename overload of GetCroppedImage instead return a new, possibly null, image.
 * LoadImage crops first, then adjusts colour, rotates and adds the border.
 */
using IXVONO.Images;
using IImage = IXVONO.Images.IImage;

namespace LitePrint
{
    public interface IImageService
    {
        byte[]? GetBitmapImageData(IImage image, PixelFormat pixelFormat, out int stride);
        byte[]? GetImageData(IImage image, PixelFormat pixelFormat, out int stride);
        IImage? GetCroppedImage(string filename, int width, int height);
        void GetCroppedImage(IImage image, int width, int height);
        void ApplyGrayscale(IImage image);
        void CreateThumbnail(string filename, string thumbnail, int size);
        void CreateThumbnail(IImage image, string thumbnail, int size, bool clone, int orientation);
        void Rotate(IImage image, int orientation);
        void AddBorder(IImage image, string templateFilename, int orientation);
        void AddWatermark(IImage image, string watermarkFilename);
        void ApplyBrightness(IImage image, int brightness);
        void ApplyContrast(IImage image, int contrast);
        void ApplySaturation(IImage image, int saturate);
        void ApplyColorize(IImage image, int red, int green, int blue);
        IImage? Resize(IImage image, int size);
        IImage? ApplyAutoColor(IImage image);
        ImageInfoModel? GetImageInfo(string filename);
    }
}
