/*
 * Three source kinds numbered 1 to 3, so zero matches none.
 */
namespace LitePrint.ColorScience
{
    public enum ColorAdjustSource
    {
        FilmScanner = 1,
        Camera = 2,
        Other = 3
    }
}
