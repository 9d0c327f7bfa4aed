namespace LitePrint.Models;

public class IcmModel
{
    public string Name { get; set; }
    public PrinterTypes PrinterTypes { get; set; }
    public MediaTypes MediaTypes { get; set; }
    public bool Default { get; set; }
    public string IcmFolder { get; set; }
    public string IcmFile { get; set; }
}
