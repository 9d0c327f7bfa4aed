namespace HotFolderPrint.Application.Printers.Settings;

public sealed class PrintSizeMargins
{
    public string PrintSize { get; }
    public int XOffset { get; set; }
    public int YOffset { get; set; }
    public int Scale { get; set; }
    public int DisplayX { get; set; }
    public int DisplayY { get; set; }
    public int DisplayWidth { get; set; }
    public int DisplayHeight { get; set; }
    public int OriginalX { get; set; }
    public int OriginalY { get; set; }
    public int OriginalWidth { get; set; }
    public int OriginalHeight { get; set; }
    public int ImageWidth { get; set; }
    public int ImageHeight { get; set; }
    public int PrintWidth { get; set; }
    public int PrintHeight { get; set; }

    public PrintSizeMargins(string printSize)
    {
        PrintSize = printSize;
    }
}
