// Stand-in for the maker's native colour-science library (i2e / Color Logic, DLL\I2E_CINT64.dll,
// wrapped by ColorScienceWindows, Windows only). Compiled into LitePrint (013); leaves the pixels as they are.
using IXVONO.Images;

namespace LitePrint.ColorScience
{
    public class ColorScienceStandIn : IColorScience
    {
        public bool Initialize() => true;

        public void Dispose()
        {
        }

        public IImage? ApplyColorScience(IImage image) => image;
    }
}
