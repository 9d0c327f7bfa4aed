/*
 * Color space families; ImageMagick's CMY and CMYK both map to Cmy.
 */
namespace IXVONO.Images
{
    public enum ImageColorSpace
    {
        Rgb,
        Cmy
    }
}
