/*
 * Mutable holder for application-wide options: language, measurement unit, multi-cut timeout,
 * archiving flags, hot folder path, printer selection and start-minimized. It also holds the EULA
 * acceptance flag.
 */
using System.Globalization;

namespace HotFolderPrint.Application.Settings
{
    public sealed class ApplicationSettings
    {
        /// <summary>
        /// A compile-time constant, so its value is copied into each caller when that caller
        /// compiles.
        /// </summary>
        public const int MaxPrintCopies = 500;

        public CultureInfo Language { get; set; }
        public MeasurementUnit MeasurementUnit { get; set; }
        public int MultiCutTimeout { get; set; }
        public bool ArchiveImages { get; set; }
        public bool ArchiveBorderImages { get; set; }
        public string HotFolderPrintDirectory { get; set; }
        /// <summary>
        /// Only the constructor and AcceptEula can set this. AcceptEula only turns it on, so once
        /// accepted, an instance cannot go back to false.
        /// </summary>
        public bool AcceptedEula { get; private set; }
        public bool PrinterSelection { get; set; }
        public bool StartMinimized { get; set; }

        /// <summary>
        /// Stores every value exactly as given, with no range or null checks.
        /// </summary>
        public ApplicationSettings(
            CultureInfo language,
            MeasurementUnit measurementUnit,
            int multiCutTimeout,
            bool archiveImages,
            bool archiveBorderImages,
            string hotFolderPrintDirectory,
            bool acceptedEula,
            bool printerSelection,
            bool startMinimized)
        {
            Language = language;
            MeasurementUnit = measurementUnit;
            MultiCutTimeout = multiCutTimeout;
            ArchiveImages = archiveImages;
            ArchiveBorderImages = archiveBorderImages;
            HotFolderPrintDirectory = hotFolderPrintDirectory;
            AcceptedEula = acceptedEula;
            PrinterSelection = printerSelection;
            StartMinimized = startMinimized;
        }

        public void AcceptEula()
        {
            AcceptedEula = true;
        }
    }
}
