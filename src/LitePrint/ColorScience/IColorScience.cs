/*
 * A colour stage contract: initialize, transform an image, possibly returning null, then dispose.
 */
using IXVONO.Images;
using IImage = IXVONO.Images.IImage;

namespace LitePrint.ColorScience
{
    public interface IColorScience
    {
        bool Initialize();
        void Dispose();
        IImage? ApplyColorScience(IImage image);
    }
}
