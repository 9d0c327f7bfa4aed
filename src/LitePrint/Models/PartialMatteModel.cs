namespace LitePrint.Models;

public class PartialMatteModel
{
    public string LandscapeFile { get; set; }
    public string PortraitFile { get; set; }
    public string SquareFile { get; set; }
}
