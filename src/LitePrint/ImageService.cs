/*
 * Provides print-oriented image operations over the IImage abstraction: raw pixel extraction,
 * center cropping to a target aspect, tonal adjustments, thumbnails, rotation by orientation code,
 * watermark and border overlays, and image info lookup. Several methods catch exceptions, log them
 * and return null or nothing instead of throwing. The constructor initializes the color science
 * component, so ApplyAutoColor can rely on it being ready. Images loaded from files for
 * thumbnails, watermarks and borders are disposed locally, while the filename overload of
 * GetCroppedImage hands its image to the caller.
 */
using LitePrint.ColorScience;

using IXVONO.Images;

using Microsoft.Extensions.Logging;

using System.Buffers;

namespace LitePrint
{
    public class ImageService : IImageService
  {

    private readonly IColorScience _colorScience;
    private readonly ILogger<IImageService> _logger;
    private readonly IImageFactory _imageFactory;
    private readonly IImageInfoService _imageInfoService;

    public ImageService(  IColorScience colorScience, 
                          IImageFactory imageFactory,  
                          ILogger<IImageService> logger,  
                          IImageInfoService imageInfoService)
    {
       _colorScience = colorScience;
      _logger = logger;
      _imageFactory = imageFactory;
      _imageInfoService = imageInfoService;

      _colorScience.Initialize();
    }

    /// <summary>
    /// The image is encoded as a BMP in memory and the pixel rows are read back from the end of the
    /// file, so the data is assumed to run exactly to the end of the stream.
    /// </summary>
    public byte[] GetBitmapImageData(IImage image, PixelFormat pixelFormat, out int stride)
    {
      using var stream = new MemoryStream();
     
      image.SaveAsBmp(stream, pixelFormat);

        //seek to the beginning of the stream
      stream.Seek(0, SeekOrigin.Begin);

      if (pixelFormat == PixelFormat.BGRA32)
      {
        stride = image.Width * 4;
      }
      else
      {
        // For 24-bit data, each row is padded to a multiple of 4 bytes; for example, width 101
        // gives 303, remainder 3, so the stride is 304.
        stride = image.Width * 3;
        int remainder = stride % 4;
        if (remainder > 0)
        {
          stride = stride + (4 - remainder);
        }
      }

        //get all bytes  
      byte[] bitmapData = stream.ToArray();
   
      // The array is rented from the shared pool and may be longer than stride * Height, so only
      // that many bytes are image data.
      byte[] imageData = ArrayPool<byte>.Shared.Rent(stride * image.Height);
   
      int bitmapLength = bitmapData.Length;
      // This loop flips the bottom-up BMP rows to top-down. With height 2 and stride 304, i=1
      // copies the last 304 bytes to offset 0, and i=2 copies from length-608 to offset 304.
      for (int i = 1; i <= image.Height; i++)
      {
        int sourceOffset = bitmapLength - (i * stride);
        int imageOffset = (i - 1) * stride;

          //copy block of data
        System.Buffer.BlockCopy(bitmapData, sourceOffset, imageData, imageOffset, stride);
      }

      return imageData;

    }

    /// <summary>
    /// Computes the stride by the same padding rule, with RGB32 also counted as 4 bytes per pixel.
    /// The stride is set even when fetching the data fails and null is returned.
    /// </summary>
    public byte[] GetImageData(IImage image, PixelFormat pixelFormat, out int stride)
    {

      if (pixelFormat == PixelFormat.BGRA32 || pixelFormat == PixelFormat.RGB32)
      {
        stride = image.Width * 4;
      }
      else
      {
           //24bit
        stride = image.Width * 3;
        int remainder = stride % 4;
        if (remainder > 0)
        {
          stride = stride + (4 - remainder);
        }
      }

      try
      {
        return image.GetImageData(pixelFormat);
      }
      catch (Exception ex)
      {
        _logger.LogError($"Failed to get image data exception {ex}");
      }
      return null;
    }

    public IImage? GetCroppedImage(string filename, int width, int height)
    {
      try
      {
        _logger.LogInformation("Crop image " + filename);
            // image gets disposed with the job - do not wrap
        var drawingImage = _imageFactory.Create(filename, PixelFormat.BGR24);
        // The overload below logs and swallows its own errors, so the image is returned even if
        // the crop did not happen.
        GetCroppedImage(drawingImage, width, height);
        return drawingImage;
      }
      catch (Exception ex)
      {
        _logger.LogError($"Failed to crop image {filename} exception {ex}");
      }
      return null;
    }

    /// <summary>
    /// Center-crops to the largest region with the target aspect ratio, then resizes it to the
    /// target size.
    /// </summary>
    public void GetCroppedImage(IImage image, int width, int height)
    {
      try
      {

        int newWidth = width;
        int newHeight = height;

            // orientation correction
        if ((image.Width > image.Height && width < height) ||
            (image.Width < image.Height && width > height))
        {
          newWidth = height;
          newHeight = width;
        }

        double cropWidth, cropHeight;
        if (newWidth == newHeight)
        {
          if (image.Width > image.Height)
          {
            // For a square target, the crop side is the image's shorter dimension.
            cropWidth = image.Height;
            cropHeight = image.Height;
          }
          else
          {
            cropWidth = image.Width;
            cropHeight = image.Width;
          }
        }
        else if (newWidth > newHeight)
        {
          // Continuing the example, scale is 4/6, so cropWidth 4000 gives cropHeight 2666.67,
          // which fits within 3000. If it did not fit, the width would shrink one pixel at a time
          // until it did.
          double scale = (double)newHeight / newWidth;
          cropWidth = image.Width;
          cropHeight = cropWidth * scale;

          while (cropHeight > image.Height)
          {
            cropWidth--;
            cropHeight = cropWidth * scale;
          }
        }
        else
        {
          double scale = (double)newWidth / newHeight;
          cropHeight = image.Height;
          cropWidth = cropHeight * scale;
          while (cropWidth > image.Width)
          {
            cropHeight--;
            cropWidth = cropHeight * scale;
          }
        }

        // The offsets center the crop; in the example x=0 and y=(3000-2666.67)*0.5, truncated to
        // 166.
        int x = (int)((image.Width - cropWidth) * 0.5);
        int y = (int)((image.Height - cropHeight) * 0.5);
        RectangleModel imageRect = new RectangleModel(x, y, (int)cropWidth, (int)cropHeight);
        image.Crop(imageRect).Resize(newWidth, newHeight);
      }
      catch (Exception ex)
      {
        _logger.LogError($"Failed to crop image exception {ex}");
      }
    }

    public void ApplyGrayscale(IImage image)
    {
      image.Grayscale();
    }

    public void ApplyBrightness(IImage image, int brightness)
    {
      // Each adjustment below is skipped at its neutral value: 0 for brightness and contrast, 100
      // for saturation, and all zeros for colorize.
      if (brightness != 0)
      {
        image.Brightness(brightness);
      }
    }

    public void ApplyContrast(IImage image, int contrast)
    {
      if (contrast != 0)
      {
        image.Contrast(contrast);
      }
    }

    public void ApplySaturation(IImage image, int saturation)
    {
      if (saturation != 100)
      {
        image.Saturation(saturation);
      }
    }

    public void ApplyColorize(IImage image, int red, int green, int blue)
    {
      if (red != 0 || green != 0 || blue != 0)
      {
        image.Colorize(red, green, blue);
      }
    }

    public IImage ApplyAutoColor(IImage image)
    {
      return _colorScience.ApplyColorScience(image);
    }

    public void CreateThumbnail(string filename, string thumbnail, int size)
    {
      try
      {
        // The image is loaded as BGRA32, disposed after use, and thumbnailed without cloning or
        // rotation.
        using var image = _imageFactory.Create(filename, PixelFormat.BGRA32);
        CreateThumbnail(image, thumbnail, size, false, 0);
      }
      catch (Exception ex)
      {
        _logger.LogError($"Failed to create thumbnail {filename} exception {ex}");
      }
    }

    public void CreateThumbnail(IImage image, string thumbnail, int size, bool clone, int orientation)
    {
      try
      {
        if (image == null)
        {
          return;
        }

        // With clone set, only the copy is resized and rotated, and the caller's image is left as
        // it was. Without clone, Resize is called on the caller's image directly and orientation
        // is ignored.
        if (clone)
        {
          using var cloneImage = image.Clone().Resize(size);
          Rotate(cloneImage, orientation);
          // Thumbnails are written as JPEG at quality 85.
          cloneImage.SaveAsJpeg(thumbnail, 85);
        }
        else
        {
          image.Resize(size).SaveAsJpeg(thumbnail, 85);
        }
      }
      catch (Exception ex)
      {
        _logger.LogError($"Failed to create thumbnail exception {ex}");
      }
    }

    public IImage Resize(IImage image, int size)
    {
      try
      {
        if (image == null)
        {
          return null;
        }

        return image.Clone().Resize(size);
      }
      catch (Exception ex)
      {
        _logger.LogError($"Failed to resize exception {ex}");
      }
      return null;
    }

    public void Rotate(IImage image, int orientation)
    {
      if (image == null)
        return;

      try
      {
        // Only orientation values 3, 6 and 8 rotate the image, by 180, 90 and 270; any other value
        // leaves it unchanged.
        switch (orientation)
        {
          case 3:
            image.Rotate(180);
            break;

          case 6:
            image.Rotate(90);
            break;

          case 8:
            image.Rotate(270);
            break;
        }
      }
      catch (Exception ex)
      {
        _logger.LogError($"Failed to rotate exception {ex}");
      }
    }

    public void AddWatermark(IImage image, string watermarkFilename)
    {
      try
      {
        // A missing or empty watermark path returns silently without logging.
        if (string.IsNullOrEmpty(watermarkFilename) || !File.Exists(watermarkFilename))
        {
          return;
        }
        // Load the watermark image
        using (IImage watermarkImage = _imageFactory.Create(watermarkFilename, PixelFormat.BGRA32))
        {
          if (watermarkImage == null)
          {
            return;
          }

          // Resize the watermark to the larger side of the original image
          watermarkImage.Resize(Math.Max(image.Width, image.Height));

          // Calculate the position to overlay the watermark in the middle of the original image
          int x = (image.Width - watermarkImage.Width) / 2;
          int y = (image.Height - watermarkImage.Height) / 2;

          // Overlay the watermark on the original image
          image.DrawImage(watermarkImage, x, y);
        }
      }
      catch (Exception ex)
      {
        _logger.LogError($"Failed to add watermark exception {ex}");
      }
    }

    public void AddBorder(IImage image, string templateFilename, int orientation)
    {
      try
      {
        if (string.IsNullOrEmpty(templateFilename) || !File.Exists(templateFilename))
        {
          return;
        }

        using var template = _imageFactory.Create(templateFilename, PixelFormat.BGRA32);

        if (template == null)
        {
          return;
        }

        // The template is rotated in the opposite direction to Rotate for codes 6 and 8 (270 and
        // 90).
        switch (orientation)
        {
          case 3:
            template.Rotate(180);
            break;

          case 6:
            template.Rotate(270);
            break;

          case 8:
            template.Rotate(90);
            break;
        }

        // If the template's orientation still differs from the image's, it is turned another 90
        // degrees. For example, a 1000x1500 template on a 3000x2000 image becomes 1500x1000.
        if ((image.Width > image.Height && template.Width < template.Height) ||
            (image.Width < image.Height && template.Width > template.Height))
        {
          template.Rotate(90);
        }

        if (template.Width != image.Width || template.Height != image.Height)
        {
          // The template is then stretched to exactly match the image and drawn from the top-left
          // corner.
          template.Resize(image.Width, image.Height);
        }

        image.DrawImage(template, 0, 0);
      }
      catch (Exception ex)
      {
        _logger.LogError($"Failed to add border exception {ex}");
      }
    }

    public ImageInfoModel? GetImageInfo(string filename)
    {
      ImageInfoModel imageInfo = new();
      try
      {
          // this reads an image file to cache width/height and exif
        imageInfo = _imageInfoService.GetImageInfo(filename);
      }
      catch (Exception ex)
      {
        _logger.LogError($"ImageService::GetImageInfo() exception {ex}");

      }
      // On failure, the default-constructed model is returned rather than null.
      return imageInfo;
    }
  }
}
