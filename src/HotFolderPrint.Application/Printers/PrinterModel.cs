/*
 * Flat view of one printer, written to the status file by PrinterStatusEventHandler. Name is the
 * stored display name or the model, and MediaType is paper type and media type joined.
 */
namespace HotFolderPrint.Application.Printers;

public sealed class PrinterModel
{
	public string Name { get; private set; }
	public string Model { get; private set; }
	public string Status { get; private set; }
	public string MediaType { get; private set; }
	public int MediaRemaining { get; private set; }
	public int LifeCounter { get; private set; }
	public string SerialNumber { get; private set; }
	public string FirmwareVersion { get; private set; }
	/// <summary>
	/// Nullable, and the only property that can be set after construction.
	/// </summary>
	public string? ColorDataVersion { get; set; }

	public PrinterModel(string name, string model, string status, string mediaType, int mediaRemaining, int lifeCounter, string serialNumber, string firmwareVersion, string? colorDataVersion)
	{
		Name = name;
		Model = model;
		Status = status;
		MediaType = mediaType;
		MediaRemaining = mediaRemaining;
		LifeCounter = lifeCounter;
		SerialNumber = serialNumber;
		FirmwareVersion = firmwareVersion;
		ColorDataVersion = colorDataVersion;
	}
}
