using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using IXVONO.Images;
using PixelFormat = System.Drawing.Imaging.PixelFormat;

namespace LitePrint
{
  /// <summary>
  /// Class to access and store a bitmap and the raw data, used to apply filters
  /// </summary>
  internal class BitmapAccess
  {
    /// <summary>
    /// Gets or sets System.Drawing.Bitmap
    /// </summary>
    public Bitmap Bmp { get; private set; }

    /// <summary>
    /// Gets or sets Raw data Wrapper
    /// </summary>
    public byte[] BmpData { get; private set; }

    /// <summary>
    /// Class constructor
    /// </summary>
    /// <param name="width">Width of bitmap</param>
    /// <param name="height">Height of bitmap</param>
    public BitmapAccess(int width, int height, System.Drawing.Imaging.PixelFormat pixelFormat)
    {
      Bmp = new Bitmap(width, height, pixelFormat);
    }

    /// <summary>
    /// Method to get raw data from the bitmap and store it in
    /// rawData member
    /// </summary>
    public void GetBitmapData(System.Drawing.Imaging.PixelFormat pixelFormat)
    {
      BmpData = BmpToBytes(Bmp, pixelFormat);
    }

    /// <summary>
    /// This method is returning raw data to the system bitmap
    /// </summary>
    public void StoreRawData()
    {
      try
      {
        BitmapData bmd = Bmp.LockBits(new Rectangle(new Point(0, 0), Bmp.Size), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
        try
        {
          Marshal.Copy(BmpData, 0, bmd.Scan0, BmpData.Length);
        }
        finally
        {
          Bmp.UnlockBits(bmd);
        }
      }
      catch
      {
      }
    }


    /// <summary>
    /// Clean up bitmap memory
    /// </summary>
    public void Dispose()
    {
      Bmp?.Dispose();
    }

    /// <summary>
    /// Converts a System.Drawing.Bitmap to a raw data array
    /// </summary>
    /// <param name="a_bitmap">Bitmap to convert</param>
    /// <param name="a_pixelformat">Pixelformat of raw data</param>
    /// <returns>The converted data</returns>
    public static byte[] BmpToBytes(Bitmap a_bitmap, PixelFormat a_pixelformat)
    {
      byte[] res;
      try
      {
        BitmapData bmpdata = a_bitmap.LockBits(new Rectangle(new Point(0, 0), a_bitmap.Size), ImageLockMode.ReadWrite, a_pixelformat);
        int numbytes = bmpdata.Stride * a_bitmap.Height;
        byte[] bytedata = new byte[numbytes];
        Marshal.Copy(bmpdata.Scan0, bytedata, 0, numbytes);
        a_bitmap.UnlockBits(bmpdata);
        res = bytedata;

      }
      catch
      {
        res = null;
      }
      return res;
    }

    /// <summary>
    /// Converts an image to a raw data array and disposes the image
    /// </summary>
    /// <param name="image">Image to convert</param>
    /// <returns>The converted data</returns>
    public static byte[] ImageToBytes(IImage image)
    {
      try
      {
        using (MemoryStream tempStream = new MemoryStream())
        {
          image.SaveAsBmp(tempStream, IXVONO.Images.PixelFormat.Rgb);
          tempStream.Seek(0, SeekOrigin.Begin);
          using (System.Drawing.Bitmap a_bitmap = new System.Drawing.Bitmap(tempStream))
          {
            Rectangle rect = new Rectangle(0, 0, a_bitmap.Width, a_bitmap.Height);
            System.Drawing.Imaging.BitmapData bmpData = a_bitmap.LockBits(rect, System.Drawing.Imaging.ImageLockMode.ReadWrite, a_bitmap.PixelFormat);
            int length = bmpData.Stride * a_bitmap.Height;
            byte[] rawData = new byte[length];

            // copy data
            Marshal.Copy(bmpData.Scan0, rawData, 0, length);
            a_bitmap.UnlockBits(bmpData);
            image.Dispose();
            return rawData;
          }
        }
      }
      catch
      {
      }
      image.Dispose();
      return null;
    }

    /// <summary>
    /// Creates an image from locked bitmap data
    /// </summary>
    /// <param name="bitmapData">Locked bitmap data</param>
    /// <param name="imageFactory">Factory used to create the image</param>
    /// <returns>The created image</returns>
    public static IImage GetImage(BitmapData bitmapData, IImageFactory imageFactory)
    {
      try
      {
        IImage fileImg = null;

        int length = bitmapData.Stride * bitmapData.Height;
        byte[] rawData = new byte[length];

        int stride = bitmapData.Width * 3;

        // copy data
        Marshal.Copy(bitmapData.Scan0, rawData, 0, length);

        if (stride % 4 > 0)
        {
          byte[] packedData = new byte[bitmapData.Width * bitmapData.Height * 3];
          for (int y = 0; y < bitmapData.Height; y++)
          {
            int srcidx = (y * bitmapData.Stride);
            int dstidx = (y * stride);
            System.Buffer.BlockCopy(rawData, srcidx, packedData, dstidx, stride);
          }

          fileImg = imageFactory.Create(packedData, bitmapData.Width, bitmapData.Height, IXVONO.Images.PixelFormat.Bgr);
        }
        else
        {
          fileImg = imageFactory.Create(rawData, bitmapData.Width, bitmapData.Height, IXVONO.Images.PixelFormat.Bgr);
        }

        return fileImg;
      }
      catch (Exception)
      {
        return null;
      }
    }
  }
}
