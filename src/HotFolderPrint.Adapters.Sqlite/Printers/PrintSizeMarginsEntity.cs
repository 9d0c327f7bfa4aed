/*
 * Stored offset and scale adjustment for one print size on one printer; serial number and print
 * size have no setter, so they are fixed at construction.
 */
namespace HotFolderPrint.Adapters.Sqlite.Printers;

public class PrintSizeMarginsEntity
{
	public string SerialNumber { get; }
	public string PrintSize { get; }
	public int XOffset { get; set; }
	public int YOffset { get; set; }
	public int Scale { get; set; }
	/// <summary>
	/// Optional link back to the owning printer's settings.
	/// </summary>
	public PrinterSettingsEntity? PrinterSettings { get; set; }

	public PrintSizeMarginsEntity(
		string serialNumber,
		string printSize,
		int xOffset,
		int yOffset,
		int scale)
	{
		SerialNumber = serialNumber;
		PrintSize = printSize;
		XOffset = xOffset;
		YOffset = yOffset;
		Scale = scale;
	}
}
