/*
 * Stored per-printer settings identified by serial number, with the printer's print-size margins
 * as a child list. Properties have private setters, so after construction only the Set methods
 * change them, and SerialNumber and PrinterType have no Set method at all. PrinterSettingsMapper
 * reads this entity into the PrinterSettings model.
 */
using HotFolderPrint.Application.Printers.Settings;

namespace HotFolderPrint.Adapters.Sqlite.Printers;

public sealed class PrinterSettingsEntity
{
	public string SerialNumber { get; private set; }
	public string PrinterType { get; private set; }
	public string DisplayName { get; private set; }
	public string IcmFile { get; private set; }
	public string Overcoat { get; private set; }
	public bool Decurl { get; private set; }
	public string PartialMatte { get; private set; }
	public bool HighDensity { get; private set; }
	public bool HighQuality { get; private set; }
	public string MediaType { get; private set; }
	/// <summary>
	/// Starts as an empty list, so a newly built entity has no margins rather than null.
	/// </summary>
	public List<PrintSizeMarginsEntity> PrintSizeMargins { get; private set; } = [];

	/// <summary>
	/// Used by Entity Framework; HighDensity and HighQuality keep their default false.
	/// </summary>
	[Obsolete("Entity Framework Integration")]
	private PrinterSettingsEntity()
	{
		SerialNumber = "";
		PrinterType = "";
		DisplayName = "";
		IcmFile = "";
		Overcoat = "";
		Decurl = false;
		PartialMatte = "";
		MediaType = "";
	}

	public PrinterSettingsEntity(
		string serialNumber,
		string printerType,
		string displayName,
		string icmFile,
		string overcoat,
		bool decurl,
		string partialMatte,
		bool highDensity,
		bool highQuality,
		string mediaType)
	{
		SerialNumber = serialNumber;
		PrinterType = printerType;
		DisplayName = displayName;
		IcmFile = icmFile;
		Overcoat = overcoat;
		Decurl = decurl;
		PartialMatte = partialMatte;
		HighDensity = highDensity;
		HighQuality = highQuality;
		MediaType = mediaType;
	}

	public void SetDisplayName(string displayName) => DisplayName = displayName;

	public void SetIcmFile(string icmFile) => IcmFile = icmFile;

	public void SetOvercoat(string overcoat) => Overcoat = overcoat;

	public void SetDecurl(bool decurl) => Decurl = decurl;

	public void SetPartialMatte(string partialMatte) => PartialMatte = partialMatte;

	public void SetHighDensity(bool highDensity) => HighDensity = highDensity;

	public void SetHighQuality(bool highQuality) => HighQuality = highQuality;

	public void SetMediaType(string mediaType) => MediaType = mediaType;

	/// <summary>
	/// Replaces the whole list reference rather than merging, and the caller's list becomes the
	/// entity's own.
	/// </summary>
	public void SetPrintSizeMargins(List<PrintSizeMarginsEntity> printSizeMargins) => PrintSizeMargins = printSizeMargins;
}
