namespace HotFolderPrint.Application.Printers.Settings;

public sealed class PrinterSettings
{
    public string SerialNumber { get; }
    public string PrinterType { get; }
    public string DisplayName { get; }
    public string IcmFile { get; }
    public string Overcoat { get; }
    public bool Decurl { get; }
    public string PartialMatte { get; }
    public bool HighDensity { get; }
    public bool HighQuality { get; }
    public string MediaType { get; }
    public List<PrintSizeMargins> PrintSizeMargins { get; }

    public PrinterSettings(string serialNumber, string printerType, string displayName, string icmFile, string overcoat, bool decurl,
        string partialMatte, bool highDensity, bool highQuality, string mediaType, List<PrintSizeMargins> printSizeMargins)
    {
        SerialNumber = serialNumber;
        PrinterType = printerType;
        DisplayName = displayName;
        IcmFile = icmFile;
        Overcoat = overcoat;
        Decurl = decurl;
        PartialMatte = partialMatte;
        HighDensity = highDensity;
        HighQuality = highQuality;
        MediaType = mediaType;
        PrintSizeMargins = printSizeMargins;
    }
}
