/*
 * One print size a printer offers, with its image width and height.
 */
namespace HotFolderPrint.Application.Printers;

public sealed class PrintSize
{
	public string Size { get; set; }
	public int ImageWidth { get; set; }
	public int ImageHeight { get; set; }

	public PrintSize(string size, int imageWidth, int imageHeight)
	{
		Size = size;
		ImageWidth = imageWidth;
		ImageHeight = imageHeight;
	}
}
