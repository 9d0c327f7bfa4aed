/*
 * Choices for still-capture options. EnumModel prints Meterings, Exposures and Awbs by lowercased
 * name, so the member names are the option words.
 */
namespace IXVONO.Pi.Camera.Models
{
    public enum Meterings
    {
        Centre,
        Spot,
        Average,
        Custom
    }

    public enum Exposures
    {
        Normal,
        Sport,
        Long
    }

    public enum Awbs
    {
        Auto,
        Normal,
        Incandescent,
        Tungsten,
        Fluorescent,
        Indoor,
        Daylight,
        Cloudy
    }

    /// <summary>
    /// Shutters is printed by number. The constant divisions use integer arithmetic, so OneOver150
    /// is 6666, OneOver4000 is 250 and Auto is 0.
    /// </summary>
    public enum Shutters
    {
        Auto = 0,
        OneOver4000 = 250000 / 1000,
        OneOver2000 = 500000 / 1000,
        OneOver1000 = 1000000 / 1000,
        OneOver500 = 2000000 / 1000,
        OneOver250 = 4000000 / 1000,
        OneOver150 = 6666666 / 1000,
        OneOver125 = 8000000 / 1000,
        OneOver100 = 10000000 / 1000,
        OneOver75 = 13000000 / 1000,
        OneOver50 = 20000000 / 1000
    }
}
