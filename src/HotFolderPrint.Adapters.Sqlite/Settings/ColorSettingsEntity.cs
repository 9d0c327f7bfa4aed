/*
 * Stores the one row of colour adjustments and maps it to the domain ColorSettings value. The
 * default row has Id 1, saturation 100, the other adjustments at 0, and auto colour on. The
 * setters let a caller change one field on a tracked entity before saving.
 */
using HotFolderPrint.Application.Settings;

namespace HotFolderPrint.Adapters.Sqlite.Settings;

internal class ColorSettingsEntity
{
    /// <summary>
    /// Becomes the key by EF convention, because the context does not configure this entity.
    /// </summary>
    public required int Id { get; set; }
    public required int Brightness { get; set; }
    public required int Contrast { get; set; }
    public required int Saturation { get; set; }
    public required int Red { get; set; }
    public required int Green { get; set; }
    public required int Blue { get; set; }
    public required bool AutoColor { get; set; }

    public void SetBrightness(int brightness)
    {
        Brightness = brightness;
    }

    public void SetContrast(int contrast)
    {
        Contrast = contrast;
    }

    public void SetSaturation(int saturation)
    {
        Saturation = saturation;
    }

    public void SetRed(int red)
    {
        Red = red;
    }

    public void SetGreen(int green)
    {
        Green = green;
    }

    public void SetBlue(int blue) 
    {
        Blue = blue;
    }

    public void SetAutoColor(bool autoColor)
    {
        AutoColor = autoColor;
    }
}

internal static class ColorSettingsMapper
{
    /// <summary>
    /// The arguments are positional, so their order must match the ColorSettings constructor.
    /// Swapping two of the int values would still compile.
    /// </summary>
    public static ColorSettings Map(ColorSettingsEntity entity)
    {
        return new ColorSettings(
            entity.Brightness, entity.Contrast, entity.Saturation,
            entity.Red, entity.Green, entity.Blue, entity.AutoColor
            );
    }

    public static ColorSettingsEntity DefaultEntity
    {
        get
        {
            return new ColorSettingsEntity
            {
                Id = 1,
                Brightness = 0,
                Contrast = 0,
                Saturation = 100,
                Red = 0,
                Green = 0,
                Blue = 0,
                AutoColor = true,
            };
        }
    }
}
