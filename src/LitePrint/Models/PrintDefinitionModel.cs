namespace LitePrint.Models;

public class PrintDefinitionModel
{
    public int PrintMediaSize { get; set; }
    public int PrintWidth { get; set; }
    public int PrintHeight { get; set; }
    public int ImagesRequired { get; set; }
    public int Rotate { get; set; }
    public ImageOrientation Orientation { get; set; }
    public SizeModel ImageLayout { get; set; }
    public SizeModel ImageLayoutExact { get; set; }
}
