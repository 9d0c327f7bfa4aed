/*
 * State of one connected printer as read by the app: identity, status, media, counters and
 * firmware. Every property except ColorDataVersion is fixed at construction.
 */
namespace HotFolderPrint.Application.Printers;

public sealed class Printer
{
	public int DeviceId { get; private set; }
	public string SerialNumber { get; private set; }
	public string PrinterModel { get; private set; }

	public string PrinterType { get; private set; }

	public string Status { get; private set; }
	public int StatusSeverity { get; private set; }
	public int StatusCode { get; private set; }

	public string MediaType { get; private set; }

	/// <summary>
	/// MediaTypeValue is compared with the media type stored in printer settings when a printer is
	/// added, while MediaType is joined to PaperType for the status file.
	/// </summary>
	public string MediaTypeValue { get; private set; }

	public string PaperType { get; private set; }
	public string PaperTypeValue { get; private set; }

	public int MediaRemaining { get; private set; }
	public int LifeCounter { get; private set; }
	public string FirmwareVersion { get; private set; }
	/// <summary>
	/// This is the only property that can be set after construction, and it may be null.
	/// </summary>
	public string? ColorDataVersion { get; set; }

	public Printer(
		int deviceId,
		string serialNumber,
		string printerModel,
		string printerType,
		string status,
		int statusSeverity,
		int statusCode,
		string mediaType,
		string mediaTypeValue,
		string paperType,
		string paperTypeValue,
		int mediaRemaining,
		int lifeCounter,
		string firmwareVersion,
		string? colorDataVersion)
	{
		DeviceId = deviceId;
		SerialNumber = serialNumber;
		PrinterModel = printerModel;
		PrinterType = printerType;
		Status = status;
		StatusSeverity = statusSeverity;
		StatusCode = statusCode;
		MediaType = mediaType;
		MediaTypeValue = mediaTypeValue;
		PaperType = paperType;
		PaperTypeValue = paperTypeValue;
		MediaRemaining = mediaRemaining;
		LifeCounter = lifeCounter;
		FirmwareVersion = firmwareVersion;
		ColorDataVersion = colorDataVersion;
	}
}
