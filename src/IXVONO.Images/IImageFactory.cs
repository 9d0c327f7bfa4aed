/*
 * Declares ways to get an IImage: load it from a file or stream, wrap raw pixel bytes of a given
 * size, create a blank one, or load asynchronously.
 */
namespace IXVONO.Images
{
    public interface IImageFactory
    {
        IImage Create(string filename, PixelFormat depth = PixelFormat.Rgb32);

        IImage Create(MemoryStream stream, PixelFormat depth = PixelFormat.Rgb32);

        IImage Create(byte[] data, int width, int height, PixelFormat depth = PixelFormat.Rgb32);

        IImage Create(int width, int height, PixelFormat depth = PixelFormat.Rgb32);

        Task<IImage> CreateAsync(string filename);

        Task<IImage> CreateAsync(Stream stream);
    }
}
