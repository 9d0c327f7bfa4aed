/*
 * Holds the one stored row of application-wide settings, turns it into the domain
 * ApplicationSettings value, and supplies a default row for an empty table. The entity keeps the
 * language and the measurement unit as plain strings, and the mapper turns them into a CultureInfo
 * and an enum. The setters let a caller change one field on a tracked entity before saving it
 * through the context.
 */
using HotFolderPrint.Application.Settings;
using System.Globalization;

namespace HotFolderPrint.Adapters.Sqlite.HotFolderPrint;

internal sealed class ApplicationSettingsEntity
{
    /// <summary>
    /// Id is the key configured in HotFolderPrintDbContext, and the default row uses 1.
    /// </summary>
    public required int Id { get; set; }
    public required string Language { get; set; }
    /// <summary>
    /// Stored as the enum member's name, which is the text that Map parses back.
    /// </summary>
    public required string MeasurementUnit { get; set; }
    public required int MultiCutTimeout { get; set; }
    public required bool ArchiveImages { get; set; }
    public required bool ArchiveBorderImages { get; set; }
    public required string HotFolderPrintDirectory { get; set; }
    public required bool AcceptedEula { get; set; }
    public required bool PrinterSelection { get; set; }
    public required bool StartMinimized { get; set; }

    public void SetLanguage(string language)
    {
        Language = language;
    }

    public void SetMeasurementUnit(string measurementUnit)
    {
        MeasurementUnit = measurementUnit;
    }

    public void SetMultiCutTimeout(int multiCutTimeout)
    {
        MultiCutTimeout = multiCutTimeout;
    }

    public void SetArchiveImages(bool archiveImages)
    {
        ArchiveImages = archiveImages;
    }

    public void SetArchiveBorderImages(bool archiveBorderImages)
    {
        ArchiveBorderImages = archiveBorderImages;
    }

    public void SetHotFolderPrintDirectory(string hotFolderPrintDirectory)
    {
        HotFolderPrintDirectory = hotFolderPrintDirectory;
    }

    public void SetAcceptedEula(bool acceptedEula)
    {
        AcceptedEula = acceptedEula;
    }

    /// <summary>
    /// Sets the PrinterSelection property despite the spelling of the method name.
    /// </summary>
    public void SetPrinterSelction(bool printerSelction)
    {
        PrinterSelection = printerSelction;
    }

    public void SetStartMinimized(bool startMinimized)
    {
        StartMinimized = startMinimized;
    }
}

internal static class HotFolderPrintMapper
{
    public static ApplicationSettings Map(ApplicationSettingsEntity entity)
    {
        // Text that does not parse as a MeasurementUnit name, such as an empty or misspelled
        // value, becomes Metric instead of failing the mapping.
        if (!Enum.TryParse(entity.MeasurementUnit, out MeasurementUnit measurementUnit))
        {
            measurementUnit = MeasurementUnit.Metric;
        }

        return new ApplicationSettings(
            new CultureInfo(entity.Language), 
            measurementUnit, 
            entity.MultiCutTimeout, 
            entity.ArchiveImages, 
            entity.ArchiveBorderImages, 
            entity.HotFolderPrintDirectory, 
            entity.AcceptedEula,
            entity.PrinterSelection,
            entity.StartMinimized
        );
    }

    public static ApplicationSettingsEntity DefaultEntity
    {
        get
        {
            // Parent turns a specific culture into its neutral one, so a current culture of
            // "de-DE" stores "de". The "en" fallback is used only when the chain yields null.
            var language = System.Globalization.CultureInfo.CurrentCulture?.Parent?.Name ?? "en";

            // Writes the enum name so that Map's TryParse reads it back as Metric.
            var measurementUnit = MeasurementUnit.Metric.ToString();

            return new ApplicationSettingsEntity
            {
                Id = 1,
                Language = language,
                MeasurementUnit = measurementUnit,
                MultiCutTimeout = 30,
                ArchiveImages = false,
                ArchiveBorderImages = false,
                HotFolderPrintDirectory = string.Empty,
                AcceptedEula = false,
                PrinterSelection = false,
                StartMinimized = false
            };
        }
    }
}
