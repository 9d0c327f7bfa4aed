/*
 * Four raw pixel layouts; every other member aliases one of them, so four-way checks cover all
 * members.
 */
namespace IXVONO.Images
{
    public enum PixelFormat
    {
        Rgb24,
        Rgb32,
        Bgr24,
        Bgr32,
        Rgb = Rgb24,
        RGB32 = Rgb32,
        XRGB = Rgb32,
        Rgba = Rgb32,
        Bgr = Bgr24,
        BGR24 = Bgr24,
        Bgra = Bgr32,
        BGRA32 = Bgr32,
        Format32bppPre = Bgr32
    }
}
