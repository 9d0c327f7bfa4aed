/*
 * Mutable record of one print job: image files, size, copies, color adjustments, printer, archive
 * options and status. The constructor sets only the id, size and front image, stamps the creation
 * time in local time and starts Status empty. The other reference properties stay null until
 * assigned.
 */
namespace HotFolderPrint.Application.Print
{
    public sealed class PrintModel
    {
        public string Id { get; set; }
        public string ExternalId { get; set; }
        public string PrintSize { get; set; }
        public string FinishType { get; set; }
        public string IcmFile { get; set; }
        public int Copies { get; set; }
        public int Brightness { get; set; }
        public int Contrast { get; set; }
        /// <summary>
        /// Saturation starts at 100, the same default as ColorSettings, while the other color
        /// values start at zero.
        /// </summary>
        public int Saturation { get; set; } = 100;
        public int Red { get; set; }
        public int Green { get; set; }
        public int Blue { get; set; }
        public bool AutoColor { get; set; }
        public string SerialNumber { get; set; }
        public string PrinterType { get; set; }
        public string PaperType { get; set; }
        public string Status { get; set; }
        public string ImageFilename { get; set; }
        public string ImageFilenameBack { get; set; }
        public string TemplateFilename { get; set; }
        public string ArchiveImageDirectory { get; set; }
        public bool DeleteImage { get; set; }
        public InputSource Source { get; set; }
        public DateTime CreateDatetime { get; set; }
        public string PartialMatteFilename { get; set; }
        public int RotateFront { get; set; } = 0;
        public int RotateBack { get; set; } = 0;

        public PrintModel(string id, string printSize, string imageFilename)
        {
            Id = id;
            PrintSize = printSize;
            ImageFilename = imageFilename;

            CreateDatetime = DateTime.Now;
            Status = string.Empty;
        }
    }
}
