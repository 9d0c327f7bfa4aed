/*
 * Declares a lookup of basic image metadata by file name.
 */
namespace IXVONO.Images
{
    public interface IImageInfoService
    {
        ImageInfoModel GetImageInfo(string filename);
    }
}
