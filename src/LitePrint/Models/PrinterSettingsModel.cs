namespace LitePrint.Models;

public class PrinterSettingsModel
{
    public string SerialNumber { get; set; }
    public PrinterTypes PrinterTypes { get; set; }
    public Overcoat Overcoat { get; set; }
    public string IcmFile { get; set; }
    public string IcmFilePath { get; set; }
    public List<string> PrintSizes { get; set; }
    public Overcoat PartialMatte { get; set; }
    public Dictionary<string, PartialMatteModel> PartialMattes { get; set; }
    public List<PrintLayoutModel> PrintLayouts { get; set; }
    public bool Decurl { get; set; }
    public bool HighDensity { get; set; }
    public bool HighQuality { get; set; }
}
