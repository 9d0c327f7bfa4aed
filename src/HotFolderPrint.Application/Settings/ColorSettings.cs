/*
 * Mutable set of color adjustment values with a copy method.
 */
namespace HotFolderPrint.Application.Settings
{
    public sealed class ColorSettings
    {
        public int Brightness { get; set; }
        public int Contrast { get; set; }
        /// <summary>
        /// The parameterless constructor leaves Saturation at 100 and everything else at zero or
        /// false. The full constructor overwrites it.
        /// </summary>
        public int Saturation { get; set; } = 100;
        public int Red { get; set; }
        public int Green { get; set; }
        public int Blue { get; set; }
        public bool AutoColor { get; set; }

        public ColorSettings()
        {
        }

        public ColorSettings(
            int brightness,
            int contrast,
            int saturation,
            int red,
            int green,
            int blue,
            bool autoColor)
        {
            Brightness = brightness;
            Contrast = contrast;
            Saturation = saturation;
            Red = red;
            Green = green;
            Blue = blue;
            AutoColor = autoColor;
        }

        /// <summary>
        /// MemberwiseClone copies every field, and all of them are ints or a bool, so the clone can
        /// be edited without touching the source.
        /// </summary>
        public ColorSettings Clone()
        {
            return (ColorSettings)MemberwiseClone();
        }
    }
}
