/*
 * Names the image library backends a caller can choose at registration.
 */
namespace IXVONO.Images.DependencyInjection
{
    public enum ImageWrapper
    {
        ImageSharp,
        ImageMagick
    }
}
