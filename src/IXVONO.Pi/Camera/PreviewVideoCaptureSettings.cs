/*
 * Holds preview video adjustments and turns them into an ffmpeg -vf filter argument. Each
 * adjustment yields a filter only when it differs from its default. FFMpegCommand joins the
 * non-empty filters with commas in a fixed order: curves, rotate, crop, scale. When everything is
 * at its default, the result is an empty string.
 */
using System;

namespace IXVONO.Pi.Camera
{
    public class PreviewVideoCaptureSettings
    {
        /// <summary>
        /// Static and mutable. CropCommand compares the instance crop against this object, so
        /// changing it changes which crops count as default.
        /// </summary>
        public static CropRectangle CropDefault = new CropRectangle { X = 0, Y = 0, Width = 640, Height = 480 };

        public static decimal VideoBrightnessWhiteDefault = 1.0M;
        public static decimal VideoBrightnessMidDefault = 0.5M;
        public static decimal VideoBrightnessBlackDefault = 0M;

        public const int RotationDefault = 0;
        public const int RotationMin = -360;
        public const int RotationMax = 360;

        public const float ScalePercentDefault = 1f;
        public const float ScalePercentMin = 0f;
        public const float ScalePercentMax = 2f;

        public PreviewVideoCaptureSettings()
        {
        }

        public float Rotation { get; set; } = RotationDefault;

        public float ScalePercent { get; set; } = ScalePercentDefault;

        /// <summary>
        /// Starts as a fresh copy of CropDefault, so editing this instance's crop leaves the shared
        /// default untouched.
        /// </summary>
        public CropRectangle Crop { get; set; } = new CropRectangle(CropDefault.X, CropDefault.Y, CropDefault.Width, CropDefault.Height);

        public decimal VideoBrightnessWhite { get; set; } = VideoBrightnessWhiteDefault;
        public decimal VideoBrightnessMid { get; set; } = VideoBrightnessMidDefault;
        public decimal VideoBrightnessBlack { get; set; } = VideoBrightnessBlackDefault;

        /// <summary>
        /// Degrees are clamped to -360..360 and converted to radians inside the ffmpeg expression,
        /// e.g. 90 gives rotate=90*PI/180.
        /// </summary>
        public string RotationCommand => Rotation != RotationDefault ? $"rotate={Math.Clamp(Rotation, RotationMin, RotationMax)}*PI/180" : "";
        /// <summary>
        /// The factor is clamped to 0..2 and applied to both the input width and height, e.g. 0.5
        /// gives scale=iw*0.5:ih*0.5.
        /// </summary>
        public string ScalePercentCommand => ScalePercent != ScalePercentDefault ? $"scale=iw*{Math.Clamp(ScalePercent, ScalePercentMin, ScalePercentMax)}:ih*{Math.Clamp(ScalePercent, ScalePercentMin, ScalePercentMax)}" : "";
        public string CropCommand => Crop.Width != CropDefault.Width || Crop.Height != CropDefault.Height || Crop.X != CropDefault.X || Crop.Y != CropDefault.Y ? $"crop={Crop.Width}:{Crop.Height}:{Crop.X}:{Crop.Y}" : "";
        /// <summary>
        /// Maps input levels 0, 0.5 and 1 to the black, mid and white outputs for all channels.
        /// </summary>
        public string CurvesCommand => VideoBrightnessWhite != VideoBrightnessWhiteDefault || VideoBrightnessMid != VideoBrightnessMidDefault || VideoBrightnessBlack != VideoBrightnessBlackDefault ? $"curves=all='0/{VideoBrightnessBlack} 0.5/{VideoBrightnessMid} 1/{VideoBrightnessWhite}'" : "";

        public string FFMpegCommand
        {
            get
            {
                string returnValue = "";

                if (!string.IsNullOrEmpty(CurvesCommand)) returnValue = returnValue + CurvesCommand + ",";
                if (!string.IsNullOrEmpty(RotationCommand)) returnValue = returnValue + RotationCommand + ",";
                if (!string.IsNullOrEmpty(CropCommand)) returnValue = returnValue + CropCommand + ",";
                if (!string.IsNullOrEmpty(ScalePercentCommand)) returnValue = returnValue + ScalePercentCommand + ",";
                // Removes the trailing comma left by the last appended filter.
                returnValue = returnValue.TrimEnd(',');

                if (string.IsNullOrEmpty(returnValue))
                    return "";
                else
                    return "-vf \"" + returnValue + "\"";
            }
        }

        public override string ToString()
        {
            return FFMpegCommand;
        }
    }
}
