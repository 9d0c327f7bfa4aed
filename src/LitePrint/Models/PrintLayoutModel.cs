namespace LitePrint.Models;

public class PrintLayoutModel
{
    public string PrintSize { get; set; }
    public SizeModel ImageLayout { get; set; }
    public SizeModel ImageLayoutMultiCut { get; set; }
    public SizeModel ImageLayoutMultiCut2 { get; set; }
}
