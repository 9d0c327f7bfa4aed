/*
 * Builds IImage objects on Magick.NET's MagickImage, either by passing a file or stream straight
 * to the ImageMagickImage wrapper or by preparing a MagickImage first and wrapping it. For raw
 * bytes, the PixelFormat picks both the channel order and the bit depth set on the image.
 */
using System.IO;
using ImageMagick;

namespace IXVONO.Images.ImageMagick
{
    class ImageMagickImageFactory : IImageFactory
    {
        public IImage Create(string filename, PixelFormat depth = PixelFormat.Rgb32)
        {
            return new ImageMagickImage(filename, depth);
        }

        public IImage Create(MemoryStream stream, PixelFormat depth = PixelFormat.Rgb32)
        {
            return new ImageMagickImage(stream, depth);
        }

        /// <summary>
        /// Reads data as one byte per channel (StorageType.Char), so data must hold width*height*3
        /// bytes for the 24-bit layouts or width*height*4 for the 32-bit ones; for example, a 2x2
        /// Rgb24 image needs 12 bytes.
        /// </summary>
        public IImage Create(byte[] data, int width, int height, PixelFormat depth = PixelFormat.Rgb32)
        {
            var image = new MagickImage();

            if (depth == PixelFormat.Rgb24)
            {
                image.SetBitDepth(24);
                image.ReadPixels(data, new PixelReadSettings((uint)width, (uint)height, StorageType.Char, PixelMapping.RGB));
            }
            else if (depth == PixelFormat.Rgb32)
            {
                image.SetBitDepth(32);
                image.ReadPixels(data, new PixelReadSettings((uint)width, (uint)height, StorageType.Char, PixelMapping.RGBA));
            }
            else if (depth == PixelFormat.Bgr24)
            {
                image.SetBitDepth(24);
                image.ReadPixels(data, new PixelReadSettings((uint)width, (uint)height, StorageType.Char, PixelMapping.BGR));
            }
            else if (depth == PixelFormat.Bgr32)
            {
                image.SetBitDepth(32);
                image.ReadPixels(data, new PixelReadSettings((uint)width, (uint)height, StorageType.Char, PixelMapping.BGRA));
            }
            else
            {
                // Reached only for a value cast outside the four defined layouts, because every
                // named member aliases one of them.
                throw new NotSupportedException();
            }

            return new ImageMagickImage(image);
        }

        /// <summary>
        /// Makes a white canvas with a density of 300 by 300 in BMP format; only Rgb32 selects
        /// 32-bit depth, and every other value, Bgr32 included, selects 24.
        /// </summary>
        public IImage Create(int width, int height, PixelFormat depth = PixelFormat.Rgb32)
        {
            var image = new MagickImage("xc:white", (uint)width, (uint)height);
            image.Density = new Density(300, 300);
            image.Format = MagickFormat.Bmp;

            if (depth == PixelFormat.Rgb32)
            {
                image.SetBitDepth(32);
            }
            else
            {
                image.SetBitDepth(24);
            }

            return new ImageMagickImage(image);
        }

        public async Task<IImage> CreateAsync(string filename)
        {
            var image = new MagickImage();
            await image.ReadAsync(filename);
            return new ImageMagickImage(image);
        }

        public async Task<IImage> CreateAsync(Stream stream)
        {
            var image = new MagickImage();
            await image.ReadAsync(stream);
            return new ImageMagickImage(image);
        }
    }
}
