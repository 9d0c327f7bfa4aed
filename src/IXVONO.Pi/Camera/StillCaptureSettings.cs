/*
 * Holds every still-photo option as a model object and builds a capture option string from them.
 * Each percent, range and enum model renders its own "--name value" text. This class fixes their
 * order and adds the size and focus options. Rotation and the four crop fields appear only in
 * ToString, not in the option string.
 */
using IXVONO.Pi.Camera.Models;
using System;
using System.Linq;
using System.Text;

namespace IXVONO.Pi.Camera
{
    public class StillCaptureSettings
    {
        /// <summary>
        /// Each property starts with its own model holding the name, range and default. The setters
        /// allow a whole model to be replaced.
        /// </summary>
        public PercentRangeModel Sharpness { get; set; } = new PercentRangeModel("sharpness", 0, 2, 1, 2);
        public PercentRangeModel Contrast { get; set; } = new PercentRangeModel("contrast", 0, 2, 1, 2);
        public PercentRangeModel Brightness { get; set; } = new PercentRangeModel("brightness", -1, 1, 0, 2);
        public PercentRangeModel Saturation { get; set; } = new PercentRangeModel("saturation", 0, 2, 1, 2);
        public RangeModel Ev { get; set; } = new RangeModel("ev", -10, 10, 0);
        public RangeModel Quality { get; set; } = new RangeModel("quality", 0, 100, 85);

        public EnumModel<Meterings> Metering { get; set; } = new EnumModel<Meterings>("metering", (int)Meterings.Average);
        public EnumModel<Exposures> Exposure { get; set; } = new EnumModel<Exposures>("exposure", (int)Exposures.Sport);
        public EnumModel<Awbs> AWB { get; set; } = new EnumModel<Awbs>("awb", (int)Awbs.Auto);
        public EnumModel<Shutters> Shutter { get; set; } = new EnumModel<Shutters>("shutter", (int)Shutters.Auto, false);

        /// <summary>
        /// A fraction of full resolution between 0.5 and 1, not a percent. Command() multiplies it
        /// by 4056 and 3040.
        /// </summary>
        public RangeModel PercentImageSize { get; set; } = new RangeModel("size", 0.5, 1, 0.75);
        public RangeModel Rotation { get; set; } = new RangeModel("rotation", -360, 360, 0);
        public RangeModel LensPosition { get; set; } = new RangeModel("lens-position", 0, 10, 0);

        /// <summary>
        /// The crop fields default to 0,0 and 1,1 and are printed only by ToString.
        /// </summary>
        public double CropX1 { get; set; } = 0;

        public double CropY1 { get; set; } = 0;

        public double CropX2 { get; set; } = 1;

        public double CropY2 { get; set; } = 1;

        public string Command()
        {
            // At the default of 0.75, this gives 3042 by 2280, each rounded to the nearest
            // integer.
            int width = (int)Math.Round(PercentImageSize.Value * 4056.0);
            int height = (int)Math.Round(PercentImageSize.Value * 3040.0);

            return Command(width, height) ?? "";
        }

        public string Command(int width, int height)
        {
            // The result begins with a space, and each option is followed by one, so it also ends
            // with a space.
            var sb = new StringBuilder(" ");
            sb.Append(Sharpness.Command + " ");
            sb.Append(Brightness.Command + " ");
            sb.Append(Contrast.Command + " ");
            sb.Append(Saturation.Command + " ");
            sb.Append(Ev.Command + " ");
            sb.Append(AWB.Command + " ");
            sb.Append(Exposure.Command + " ");
            sb.Append(Metering.Command + " ");
            // With defaults, the enum part reads --awb auto --exposure sport --metering average
            // --shutter 0.
            sb.Append(Shutter.Command + " ");
            sb.Append(Quality.Command + " ");
            sb.Append($"--width {width} --height {height} ");
            // Every command sets manual focus together with the lens position, which defaults to
            // 0.
            sb.Append($"--autofocus-mode=manual {LensPosition.Command} ");

            return sb.ToString();
        }

        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.AppendLine("StillCaptureSettings");
            sb.AppendLine($"RotationDegrees: {Rotation} deg");
            sb.AppendLine($"CropX1: {CropX1}%");
            sb.AppendLine($"CropY1: {CropY1}%");
            sb.AppendLine($"CropX2: {CropX2}%");
            sb.AppendLine($"CropY2: {CropY2}%");
            sb.AppendLine($"PercentImageSize: {PercentImageSize}%");

            sb.AppendLine(Sharpness.ToString());
            sb.AppendLine(Brightness.ToString());
            sb.AppendLine(Contrast.ToString());
            sb.AppendLine(Saturation.ToString());
            sb.AppendLine(Ev.ToString());
            sb.AppendLine(AWB.ToString());
            sb.AppendLine(Exposure.ToString());
            sb.AppendLine(Metering.ToString());
            sb.AppendLine(Shutter.ToString());
            sb.AppendLine(Quality.ToString());
            sb.AppendLine(LensPosition.ToString());

            return sb.ToString();
        }
    }
}
