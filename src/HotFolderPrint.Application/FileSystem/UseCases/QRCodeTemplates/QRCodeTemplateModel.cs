/*
 * Placement of the image inside a QR code template for one print size, and the template's file
 * name.
 */
namespace HotFolderPrint.Application.FileSystem.UseCases.QRCodeTemplates;

public sealed class QRCodeTemplateModel
{
    public string PrintSize { get; set; }
    public int ImageX { get; set; }
    public int ImageY { get; set; }
    public int ImageWidth { get; set; }
    public int ImageHeight { get; set; }
    public string TemplateFilename { get; set; }
}
