/*
 * Encoded image formats; JPEG is an alias equal to Jpeg.
 */
namespace IXVONO.Images
{
    public enum ImageFormat
    {
        Jpeg,
        Png,
        Heic,
        JPEG = Jpeg
    }
}
