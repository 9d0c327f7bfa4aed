/*
 * Flip directions passed to IImage.Flip, including None.
 */
namespace IXVONO.Images
{
    public enum ImageFlipMode
    {
        None,
        Horizontal,
        Vertical
    }
}
