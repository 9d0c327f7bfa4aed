namespace IXVONO.Images
{
    public class ImageInfoModel
    {
        public int Width { get; set; }

        public int Height { get; set; }

        public int Orientation { get; set; }

        public ImageColorSpace ColorSpace { get; set; }

        public ImageFormat ImageFormat { get; set; }
    }
}
