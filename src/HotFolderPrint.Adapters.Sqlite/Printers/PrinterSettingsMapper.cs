/*
 * Maps printer settings and their print-size margins from stored entities to the PrinterSettings
 * model, and builds a margins entity from a model margin plus the printer's serial number.
 */
using HotFolderPrint.Application.Printers.Settings;

namespace HotFolderPrint.Adapters.Sqlite.Printers;

internal static class PrinterSettingsMapper
{
	public static PrinterSettings Map(PrinterSettingsEntity entity)
	{
		// The null-conditional guards a null margins collection, and the following ??= substitutes
		// an empty list.
		var printSizeMarginsList = entity.PrintSizeMargins
		?.Select(Map)
		.ToList();

		printSizeMarginsList ??= [];

		return new PrinterSettings(
entity.SerialNumber,
entity.PrinterType,
entity.DisplayName,
entity.IcmFile,
entity.Overcoat,
entity.Decurl,
entity.PartialMatte,
entity.HighDensity,
entity.HighQuality,
entity.MediaType,
printSizeMarginsList
			);
	}

	public static PrintSizeMargins Map(PrintSizeMarginsEntity entity) => new(entity.PrintSize)
	{
		XOffset = entity.XOffset,
		YOffset = entity.YOffset,
		Scale = entity.Scale
	};

	/// <summary>
	/// The serial number comes from the caller and ties the new row to its printer.
	/// </summary>
	public static PrintSizeMarginsEntity Map(string serialNumber, PrintSizeMargins printSizeMargins) => new(serialNumber, printSizeMargins.PrintSize, printSizeMargins.XOffset, printSizeMargins.YOffset, printSizeMargins.Scale);
}
