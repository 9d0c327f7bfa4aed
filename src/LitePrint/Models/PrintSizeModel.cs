using Newtonsoft.Json;

namespace LitePrint.Models;

public class PrintSizeModel
{
    public string PrintSize { get; set; }
    public int ImageWidth { get; set; }
    public int ImageHeight { get; set; }
    public int CutterMode { get; set; }
    public string FullCutter { get; set; }
    public int SlitterPosition { get; set; }
    public CreasePositionModel CreasePosition { get; set; }
    public PrintPanelModel PrintPanelFront { get; set; }
    public PrintPanelModel PrintPanelBack { get; set; }

    public PrintSizeModel Clone()
    {
        return JsonConvert.DeserializeObject<PrintSizeModel>(JsonConvert.SerializeObject(this));
    }
}

public class CreasePositionModel
{
    public int Crease { get; set; }
    public int Pitch { get; set; }
    public ushort[] Positions { get; set; }
}
