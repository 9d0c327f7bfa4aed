/*
 * Whenever the printer list changes, writes a snapshot of every printer to printer_status.txt in
 * the Logs folder as indented JSON, replacing the previous file. Each printer is shown by its
 * stored display name when settings exist, and otherwise by its model. Any exception during the
 * lookups or the write is logged and dropped. A failed lookup therefore leaves the earlier file
 * untouched.
 */
using HotFolderPrint.Application.FileSystem;
using HotFolderPrint.Application.Printers.Repositories;
using HotFolderPrint.Application.Printers.UseCases.PrinterStatusChanged;
using MediatR;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace HotFolderPrint.Application.Printers.UseCases.SavePrinterStatus;

internal class PrinterStatusEventHandler : INotificationHandler<PrinterListChangedEvent>
{
	private readonly IPrinterSettingsRepository _printerSettingsRepository;
	private readonly IFileSystemRepository _fileSystemRepository;
	private readonly ILogger<PrinterStatusEventHandler> _logger;

	public PrinterStatusEventHandler(
		IPrinterSettingsRepository printerSettingsRepository,
		IFileSystemRepository fileSystemRepository,
		ILogger<PrinterStatusEventHandler> logger)
	{
		_printerSettingsRepository = printerSettingsRepository;
		_fileSystemRepository = fileSystemRepository;
		_logger = logger;
	}

	public async Task Handle(PrinterListChangedEvent notification, CancellationToken cancellationToken)
	{
		try
		{
			List<PrinterModel> printerModels = [];		
			foreach (var printer in notification.Printers)
			{
				var printerSettings = await _printerSettingsRepository.GetPrinterSettingsAsync(printer.SerialNumber);
				var printerName = printerSettings != null ? printerSettings.DisplayName : printer.PrinterModel;

				// Media is the paper type alone when the printer reports no media type; otherwise
				// the two are joined with no separator, so paper "A" and media "B" give "AB".
				var mediaType = string.IsNullOrEmpty(printer.MediaType) ? printer.PaperType : printer.PaperType + printer.MediaType;

				printerModels.Add(new PrinterModel(printerName, printer.PrinterModel, printer.Status, mediaType, printer.MediaRemaining, printer.LifeCounter, printer.SerialNumber, printer.FirmwareVersion, printer.ColorDataVersion));
			}

			var localPath = _fileSystemRepository.GetLocalFilePath("Logs", "printer_status.txt");
			await File.WriteAllTextAsync(localPath, JsonConvert.SerializeObject(printerModels, Formatting.Indented), default);
		}
		catch (Exception e)
		{
			_logger.LogError($"Save printer status exception {e}");
		}
	}
}
