/*
 * Defines the image operations every backend exposes: its size, saving to BMP, JPEG or PNG,
 * drawing images and text, pixel export and transforms. Transforming methods such as Crop, Resize,
 * Rotate or Grayscale return an IImage, which lets calls be chained. The interface extends
 * IDisposable, so holders must dispose the images they obtain.
 */
using System;

namespace IXVONO.Images
{
    public interface IImage : IDisposable
    {
        int Width { get; }

        int Height { get; }

        void SaveAsBmp(MemoryStream ms, PixelFormat depth = PixelFormat.Rgb32);

        void SaveAsBmp(string filename, PixelFormat depth = PixelFormat.Rgb32);

        void SaveAsJpeg(string filename, int quality = 85);

        void SaveAsPng(string filename);

        void DrawImage(IImage image, int x, int y);

        void DrawText(string text, FontModel font, int x, int y);

        IImage Crop(RectangleModel model);

        IImage Resize(int width, int height);

        IImage Resize(int maxEdge);

        IImage Grayscale();

        IImage Brightness(int brightness);

        IImage Contrast(int contrast);

        IImage Saturation(int saturation);

        IImage Colorize(int red, int green, int blue);

        IImage Clone();

        IImage Rotate(int degrees);

        IImage Flip(ImageFlipMode flipMode);

        string ToBase64String(ImageFormat format);

        IImage BackgroundColor(byte red, byte green, byte blue);

        IImage SetColorSpace(ImageColorSpace colorSpace);

        /// <summary>
        /// Defaults to Rgb32, the same default that the BMP save overloads and the factory's Create
        /// overloads use.
        /// </summary>
        byte[] GetImageData(PixelFormat depth = PixelFormat.Rgb32);

        IImage FitToSize(int width, int height);
    }
}
