/*
 * Turns a stored printer settings row into the application's PrinterSettings, passing each column
 * to its constructor in order, media type included.
 */
using HotFolderPrint.Application.Printers.Settings;

namespace HotFolderPrint.Adapters.Sqlite.Printers.Mappers
{
	internal static class PrinterSettingsMapper
	{
		public static PrinterSettings Map(PrinterSettingsEntity entity)
		{
			return new PrinterSettings(entity.SerialNumber, entity.PrinterType, entity.DisplayName, entity.IcmFile, entity.Overcoat, entity.Decurl, entity.PartialMatte, entity.HighDensity, entity.HighQuality, entity.MediaType);
		}
	}
}
