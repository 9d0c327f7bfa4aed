namespace LitePrint.Models;

public class MultiCutPrintJobModel
{
    public PrintJobModel PrintJob { get; set; }
    public DateTime DateTimeStamp { get; set; }
}
