namespace IXVONO.Images
{
    public enum PixelFormat
    {
        Rgb24,
        Rgb32,
        Bgr24,
        Bgr32
    }
}
