namespace LitePrint.Models;

public class DevicePrintSizeModel
{
    public PrinterTypes PrinterTypes { get; set; }
    public string SerialNumber { get; set; }
    public List<PrintSizeModel> PrintSizeModels { get; set; }
}
