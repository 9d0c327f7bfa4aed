/*
 * Turns a printer status code into display settings for a status chip, which here is just a
 * MudBlazor color. Map looks the code up in a static table of known codes. Any code not in the
 * table gets a new object with the error color.
 */
using MudBlazor;

namespace HotFolderPrint.Maui.Printers;

public class PrinterStatusMapping
{
    /// <summary>
    /// Keys match exactly and case-sensitively, because the dictionary uses the default string
    /// comparer. Map hands out these shared instances, and ChipColor has a setter, so changing a
    /// returned object changes it for every later caller.
    /// </summary>
    private static Dictionary<string, PrinterStatusMappingType> Mapping = new()
    {
        { "STATUS_OK", new PrinterStatusMappingType(){ChipColor = Color.Success}},
        { "STATUS_PAPEROUT", new PrinterStatusMappingType(){ChipColor = Color.Error}},
        { "STATUS_RIBBONOUT", new PrinterStatusMappingType(){ChipColor = Color.Error}},
        { "STATUS_COVEROPEN", new PrinterStatusMappingType(){ChipColor = Color.Warning}},
        { "STATUS_RIBBONERR", new PrinterStatusMappingType(){ChipColor = Color.Error}},
        { "STATUS_PAPERERR", new PrinterStatusMappingType(){ChipColor = Color.Error}},
        { "STATUS_PAPERJAM", new PrinterStatusMappingType(){ChipColor = Color.Error}},
        { "STATUS_SCRAPBOXERR", new PrinterStatusMappingType(){ChipColor = Color.Warning}},
        { "STATUS_SYSTEMERR", new PrinterStatusMappingType(){ChipColor = Color.Error}},
        { "STATUS_OFFLINE", new PrinterStatusMappingType(){ChipColor = Color.Dark}},
        { "STATUS_PRINTING", new PrinterStatusMappingType(){ChipColor = Color.Primary}},
        { "STATUS_INVALID_MEDIATYPE", new PrinterStatusMappingType(){ChipColor = Color.Error}},
        { "STATUS_SETTING_TRAY_OPEN", new PrinterStatusMappingType(){ChipColor = Color.Warning}},
        { "STATUS_PANORAMIC_RIBBONOUT", new PrinterStatusMappingType(){ChipColor = Color.Error}},
    };
    
    public static PrinterStatusMappingType Map(string printerStatus)
    {
        if (Mapping.TryGetValue(printerStatus, out PrinterStatusMappingType? mapping))
        {
            return mapping;
        }

        // Unknown codes such as "STATUS_FOO", or "status_ok" written in lower case, each produce a
        // fresh object with Color.Error.
        return new PrinterStatusMappingType
        {
            ChipColor = Color.Error
        };
    }

    public class PrinterStatusMappingType
    {
        public Color ChipColor { get; set; }
    }
}
