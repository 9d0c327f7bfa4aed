namespace LitePrint.Models;

public class OvercoatFinishModel
{
    public string Name { get; set; }
    public Overcoat Overcoat { get; set; }
    public Dictionary<string, int> OvercoatList { get; set; }
}
