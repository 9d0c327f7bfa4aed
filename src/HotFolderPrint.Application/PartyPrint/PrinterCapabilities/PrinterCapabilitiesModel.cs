namespace HotFolderPrint.Application.PartyPrint.PrinterCapabilities;

public sealed class PrinterCapabilitiesModel
{
    public string SerialNumber { get; set; }
    public string PrintSize { get; set; }
    public int Overcoat { get; set; }
    public string Icm { get; set; }
    public bool Connected { get; set; }
}
