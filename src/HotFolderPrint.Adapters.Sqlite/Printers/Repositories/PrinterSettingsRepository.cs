/*
 * Stores per-printer settings in the EF Core context, keyed by serial number. Reads load the
 * matching rows together with their print size margins and pass them to the mapper to build
 * application objects. Updates fetch the row first and do nothing when no row matches the serial
 * number. Each write ends in its own SaveChangesAsync call, so every method commits separately.
 */
using HotFolderPrint.Application.Printers.Repositories;
using HotFolderPrint.Application.Printers.Settings;
using Microsoft.EntityFrameworkCore;

namespace HotFolderPrint.Adapters.Sqlite.Printers.Repositories
{
	internal class PrinterSettingsRepository(HotFolderPrintDbContext context) : IPrinterSettingsRepository
	{
		private readonly HotFolderPrintDbContext _context = context;

		public async Task CreateAsync(
		string serialNumber,
		string name,
		string displayName,
		string icmFile,
		string overcoat,
		bool decurl,
		string partialMatte,
		bool highDensity,
		bool highQuality,
		string mediaType)
		{
			// 创建新的PrinterSettingsEntity对象并添加到PrinterSettings集合中
			await _context.AddAsync(new PrinterSettingsEntity(serialNumber, name, displayName, icmFile, overcoat, decurl, partialMatte, highDensity, highQuality, mediaType));
			// Nothing reaches the database until this call, because AddAsync only stages the new
			// row.
			await _context.SaveChangesAsync();
		}


		#region 打印机Settings

		// 按序列号获取打印机Settings
		public async Task<PrinterSettings?> GetPrinterSettingsAsync(string serialNumber)
		{
			var printerSettings = await _context.PrinterSettings.Include(x => x.PrintSizeMargins).FirstOrDefaultAsync(x => x.SerialNumber == serialNumber);
			// An unknown serial number returns null rather than throwing, because
			// FirstOrDefaultAsync yields null when nothing matches.
			return printerSettings != null ? PrinterSettingsMapper.Map(printerSettings) : null;
		}




		// 获取所有打印机Settings
		public async Task<List<PrinterSettings>> GetAllPrinterSettingsAsync()
		{
			var printerSettings = await _context.PrinterSettings.Include(x => x.PrintSizeMargins).ToListAsync();
			// An empty table returns an empty list.
			return printerSettings.Select(PrinterSettingsMapper.Map).ToList();
		}

		public async Task UpdatePrinterSettingsAsync(string serialNumber, string name, string displayName, string icmFile, string overcoat, bool decurl, string partialMatte, bool highDensity, bool highQuality)
		{
			var printer = await _context.PrinterSettings.FirstOrDefaultAsync(x => x.SerialNumber == serialNumber);
			if (printer != null)
			{
				// 更新属性
				printer.SetDisplayName(displayName);
				printer.SetDecurl(decurl);
				printer.SetOvercoat(overcoat);
				printer.SetIcmFile(icmFile);
				printer.SetPartialMatte(partialMatte);
				printer.SetHighDensity(highDensity);
				printer.SetHighQuality(highQuality);
				// 更新数据库
				_context.Update(printer);
				// Update marks the entity as modified, so the changed properties are saved even if
				// the query returned it untracked.
				await _context.SaveChangesAsync();
			}
		}

		// 通过serialNumber更新MediaType和IcmFile
		public async Task UpdateMediaTypeAsync(string serialNumber, string mediaType, string icmFile)
		{
			var printer = await _context.PrinterSettings.FirstOrDefaultAsync(x => x.SerialNumber == serialNumber);
			if (printer != null)
			{
				// 更新属性
				printer.SetIcmFile(icmFile);
				printer.SetMediaType(mediaType);
				// 更新数据库
				_context.Update(printer);
				await _context.SaveChangesAsync();
			}
		}

		// 按序列号和打印尺寸保存边距
		public async Task UpdatePrintSizeMarginsAsync(string serialNumber, PrintSizeMargins printSizeMargins)
		{
			// AsTracking makes the context watch this row, so SaveChangesAsync detects and writes
			// the plain property assignments below without an Update call; margins are keyed by
			// serial number plus print size.
			var margins = await _context.PrintSizeMargins.AsTracking().FirstOrDefaultAsync(x => x.SerialNumber == serialNumber && x.PrintSize == printSizeMargins.PrintSize);
			// With no row yet for this serial and size, a new one is inserted; otherwise offsets
			// and scale are overwritten in place.
			if (margins == null)
			{
				await _context.AddAsync(PrinterSettingsMapper.Map(serialNumber, printSizeMargins));
			}
			else
			{
				margins.XOffset = printSizeMargins.XOffset;
				margins.YOffset = printSizeMargins.YOffset;
				margins.Scale = printSizeMargins.Scale;
			}
			await _context.SaveChangesAsync();
		}
		#endregion



	}



}
