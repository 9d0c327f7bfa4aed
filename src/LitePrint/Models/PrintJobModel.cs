/*
 * Holds one print job's settings, from size and finish to colour adjustments, rotations and
 * cutting, plus the loaded front and back images. LoadImage turns a file into a printable image
 * through an IImageService in a fixed order: crop, brightness, contrast, saturation, colourize,
 * optional auto colour, rotation, border on the front only, then an optional archive copy.
 */
using IXVONO.Images;

namespace LitePrint.Models;

public delegate void PrintJobDelegate(PrintJobModel printJobModel);
public enum ImageOrientation
{
    Undefined = 0,
    Landscape = 1,
    Portrait =2,
    Square = 3
}

public class PrintJobModel
{
    public string Id { get; set; }
    public string GuidId { get; set; }
    public string PrintSize { get; set; }
    public Overcoat OvercoatFinishType { get; set; } = Overcoat.Undefined;
    public string IcmFile { get; set; }
    public int Copies { get; set; } = 1;
    public string ImageFilename { get; set; }
    public string ImageFilenameBack { get; set; }
    public string SerialNumber { get; set; }
    public string TemplateFilename { get; set; }
    public string ArchiveImageDirectory { get; set; }
    public int Brightness { get; set; }
    public int Contrast { get; set; }
    public int Saturation { get; set; } = 100;
    public int Red { get; set; }
    public int Green { get; set; }
    public int Blue { get; set; }
    public bool AutoColor { get; set; }
    public int RotateFront { get; set; }
    public int RotateBack { get; set; }
    public ImageStatus Status { get; set; }
    public string PrinterType { get; set; }
    public string PaperType { get; set; }
    public string AppliedPartialMatteFilename { get; set; }
    public PartialMatteModel PartialMatte { get; set; }
    public SizeModel ImageLayout { get; set; }
    public bool ImageLayoutExact { get; set; }
    public int MultiCutTimeout { get; set; }
    public int CutterMode { get; set; }
    public uint Decurl { get; set; }
    public bool HighDensity { get; set; }
    public bool HighQuality { get; set; }
    public IImage Image { get; set; }
    public IImage ImageBack { get; set; }

    /// <summary>
    /// Load the image cropped to width x height with the job's colour settings, rotation and border; archived as printed
    /// when ArchiveImageDirectory is set
    /// </summary>
    public IImage LoadImage(IImageService imageService, string file, int width, int height, bool reverse)
    {
        // A null crop result ends the load here, so no adjustment runs on a missing image.
        IImage image = imageService.GetCroppedImage(file, width, height);
        if (image == null)
        {
            return null;
        }

        imageService.ApplyBrightness(image, Brightness);
        imageService.ApplyContrast(image, Contrast);
        imageService.ApplySaturation(image, Saturation);
        imageService.ApplyColorize(image, Red, Green, Blue);
        if (AutoColor)
        {
            // ApplyAutoColor may return null; then the already adjusted image is kept rather than
            // losing it.
            image = imageService.ApplyAutoColor(image) ?? image;
        }

        // The side is chosen by exact, case-sensitive comparison with ImageFilenameBack; if front
        // and back name the same file, it is treated as the back.
        bool back = file == ImageFilenameBack;
        // The side's own rotation comes first, so a reverse turn is applied on top of it.
        imageService.Rotate(image, back ? RotateBack : RotateFront);
        if (reverse)
        {
            // Turns the image a further 180 after the side rotation, flipping it end to end.
            image.Rotate(180);
        }

        if (!back)
        {
            // Only the front gets the template border; back images skip it.
            imageService.AddBorder(image, TemplateFilename, 0);
        }

        if (!string.IsNullOrEmpty(ArchiveImageDirectory))
        {
            // The archive copy keeps the source file name, so two jobs with the same name
            // overwrite each other's copy.
            string archiveFile = Path.Combine(ArchiveImageDirectory, Path.GetFileName(file));
            // The extension test ignores case, so "a.PNG" is saved as PNG while "a.tif" or "a.jpg"
            // is saved as JPEG.
            if (Path.GetExtension(file).Equals(".png", StringComparison.OrdinalIgnoreCase)) image.SaveAsPng(archiveFile);
            else image.SaveAsJpeg(archiveFile);
        }

        return image;
    }
}
