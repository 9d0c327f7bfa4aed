/*
 * Describes a font for drawing text: a family name, a size defaulting to 12, and a style.
 */
namespace IXVONO.Images
{
    public enum FontStyles
    {
        Regular,
        Bold,
        Italic
    }

    public class FontModel
    {
        public string Family { get; set; } = string.Empty;

        public double Size { get; set; } = 12;

        public FontStyles Style { get; set; }
    }
}
