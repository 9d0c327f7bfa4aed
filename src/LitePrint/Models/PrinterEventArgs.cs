namespace LitePrint.Models;

public class PrinterEventArgs
{
    public List<PrinterInfoModel> PrinterInfoModels { get; set; }
}
