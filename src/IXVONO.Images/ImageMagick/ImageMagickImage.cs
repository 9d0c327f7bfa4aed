using ImageMagick;
using ImageMagick.Drawing;

namespace IXVONO.Images.ImageMagick
{
    class ImageMagickImage : IImage
    {
        private readonly MagickImage _image;

        public int Width => (int)_image.Width;

        public int Height => (int)_image.Height;

        public ImageMagickImage(string filename, PixelFormat depth)
        {
            _image = new MagickImage(filename);
            _image.AutoOrient();
        }

        public ImageMagickImage(MemoryStream stream, PixelFormat depth)
        {
            _image = new MagickImage(stream);
            _image.AutoOrient();
        }

        public ImageMagickImage(MagickImage image)
        {
            _image = image;
        }

        public void SaveAsBmp(MemoryStream ms, PixelFormat depth = PixelFormat.Rgb32)
        {
            using var bmp = ToBmp(depth);
            bmp.Write(ms);
        }

        public void SaveAsBmp(string filename, PixelFormat depth = PixelFormat.Rgb32)
        {
            using var bmp = ToBmp(depth);
            bmp.Write(filename);
        }

        public void SaveAsJpeg(string filename, int quality = 85)
        {
            using var jpeg = (MagickImage)_image.Clone();
            jpeg.Quality = (uint)quality;
            jpeg.Write(filename, MagickFormat.Jpeg);
        }

        public void SaveAsPng(string filename)
        {
            _image.Write(filename, MagickFormat.Png);
        }

        public void DrawImage(IImage image, int x, int y)
        {
            _image.Composite(((ImageMagickImage)image)._image, x, y, CompositeOperator.Over);
        }

        public void DrawText(string text, FontModel font, int x, int y)
        {
            var drawables = new Drawables().FontPointSize(font.Size).Text(x, y, text);
            if (!string.IsNullOrEmpty(font.Family))
            {
                drawables.Font(font.Family, font.Style == FontStyles.Italic ? FontStyleType.Italic : FontStyleType.Normal,
                    font.Style == FontStyles.Bold ? FontWeight.Bold : FontWeight.Normal, FontStretch.Normal);
            }
            drawables.Draw(_image);
        }

        public IImage Crop(RectangleModel model)
        {
            _image.Crop(new MagickGeometry(model.X, model.Y, (uint)model.Width, (uint)model.Height));
            _image.ResetPage();
            return this;
        }

        public IImage Resize(int width, int height)
        {
            _image.Resize(new MagickGeometry((uint)width, (uint)height) { IgnoreAspectRatio = true });
            return this;
        }

        public IImage Resize(int maxEdge)
        {
            _image.Resize((uint)maxEdge, (uint)maxEdge);
            return this;
        }

        public IImage Grayscale()
        {
            _image.Grayscale();
            return this;
        }

        public IImage Brightness(int brightness)
        {
            _image.BrightnessContrast(new Percentage(brightness), new Percentage(0));
            return this;
        }

        public IImage Contrast(int contrast)
        {
            _image.BrightnessContrast(new Percentage(0), new Percentage(contrast));
            return this;
        }

        public IImage Saturation(int saturation)
        {
            _image.Modulate(new Percentage(100), new Percentage(saturation), new Percentage(100));
            return this;
        }

        public IImage Colorize(int red, int green, int blue)
        {
            _image.Evaluate(Channels.Red, EvaluateOperator.Add, new Percentage(red));
            _image.Evaluate(Channels.Green, EvaluateOperator.Add, new Percentage(green));
            _image.Evaluate(Channels.Blue, EvaluateOperator.Add, new Percentage(blue));
            return this;
        }

        public IImage Clone()
        {
            return new ImageMagickImage((MagickImage)_image.Clone());
        }

        public IImage Rotate(int degrees)
        {
            _image.Rotate(degrees);
            _image.ResetPage();
            return this;
        }

        public IImage Flip(ImageFlipMode flipMode)
        {
            if (flipMode == ImageFlipMode.Horizontal)
            {
                _image.Flop();
            }
            else if (flipMode == ImageFlipMode.Vertical)
            {
                _image.Flip();
            }
            return this;
        }

        public string ToBase64String(ImageFormat format)
        {
            return _image.ToBase64(format == ImageFormat.Png ? MagickFormat.Png : MagickFormat.Jpeg);
        }

        public IImage BackgroundColor(byte red, byte green, byte blue)
        {
            _image.BackgroundColor = new MagickColor(red, green, blue);
            _image.Alpha(AlphaAction.Remove);
            return this;
        }

        public IImage SetColorSpace(ImageColorSpace colorSpace)
        {
            _image.ColorSpace = colorSpace == ImageColorSpace.Cmy ? ColorSpace.CMY : ColorSpace.sRGB;
            return this;
        }

        public byte[] GetImageData(PixelFormat depth = PixelFormat.Rgb32)
        {
            var mapping = depth switch
            {
                PixelFormat.Rgb24 => PixelMapping.RGB,
                PixelFormat.Bgr24 => PixelMapping.BGR,
                PixelFormat.Bgr32 => PixelMapping.BGRA,
                _ => PixelMapping.RGBA
            };
            using var pixels = _image.GetPixels();
            return pixels.ToByteArray(mapping)!;
        }

        public IImage FitToSize(int width, int height)
        {
            _image.Resize((uint)width, (uint)height);
            _image.Extent((uint)width, (uint)height, Gravity.Center, _image.BackgroundColor ?? MagickColors.White);
            return this;
        }

        public void Dispose()
        {
            _image.Dispose();
        }

        private MagickImage ToBmp(PixelFormat depth)
        {
            var bmp = (MagickImage)_image.Clone();
            bmp.Format = MagickFormat.Bmp3;
            if (depth == PixelFormat.Rgb32 || depth == PixelFormat.Bgr32)
            {
                bmp.Alpha(AlphaAction.Set);
                bmp.Format = MagickFormat.Bmp;
            }
            else
            {
                bmp.Alpha(AlphaAction.Remove);
                bmp.ColorType = ColorType.TrueColor;
            }
            return bmp;
        }
    }
}
