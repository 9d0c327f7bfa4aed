/*
 * Prints a one-sided job and reports the outcome as a boolean. It returns false when the requested
 * size is not offered by any printer, and true once the job is handed to the print repository. The
 * print model copies the stored color settings and the request fields. Its border template and
 * archive directory come from two mediator requests, sent one after the other before printing.
 */
using HotFolderPrint.Application.Borders.UseCases;
using HotFolderPrint.Application.FileSystem.UseCases.Archive;
using HotFolderPrint.Application.Print.UseCases.PrintBorder;
using HotFolderPrint.Application.Printers;
using HotFolderPrint.Application.Printers.Repositories;
using HotFolderPrint.Application.Settings;
using MediatR;
using Microsoft.Extensions.Logging;

namespace HotFolderPrint.Application.Print;

internal class PrintSimplexCommandHandler : IRequestHandler<PrintSimplexCommand, bool>
{
	private readonly IPrintRepository _print;
	private readonly IPrintersRepository _printers;
	private readonly ILogger<PrintSimplexCommandHandler> _logger;
	private readonly IColorSettingsRepository _colorSettings;
	private readonly IMediator _mediator;

	public PrintSimplexCommandHandler(
		IPrintRepository print,
		IPrintersRepository printers,
		ILogger<PrintSimplexCommandHandler> logger,
		IColorSettingsRepository colorSettings,
		IMediator mediator)
	{
		_print = print;
		_printers = printers;
		_logger = logger;
		_colorSettings = colorSettings;
		_mediator = mediator;
	}

	public async Task<bool> Handle(PrintSimplexCommand request, CancellationToken cancellationToken)
	{
		# region Valid Print Size

		var allPrintSizes = _printers.GetAvailablePrintSizes()
			.SelectMany(x => x.PrintSizes)
			.Select(x => x.Size)
			.ToList();

		// Unlike the duplex handler, this raises no UI notice; the size is only logged, and the
		// caller decides what to do with false.
		if (!allPrintSizes.Contains(request.PrintSize))
		{
			_logger.LogError("Cannot Find Print Size " + request.PrintSize);
			return false;
		}

		# endregion Valid Print Size

		var colorSettings = await _colorSettings.GetAsync();

		// The archive request is sent with a null back image, and the rotation fields are left at
		// their defaults.
		var printModel = new PrintModel(Guid.NewGuid().ToString(), request.PrintSize, request.ImageFileLocation)
		{
			Copies = request.Copies,

			Brightness = colorSettings.Brightness,
			Contrast = colorSettings.Contrast,
			Saturation = colorSettings.Saturation,
			Red = colorSettings.Red,
			Green = colorSettings.Green,
			Blue = colorSettings.Blue,
			AutoColor = colorSettings.AutoColor,
			
			TemplateFilename = await _mediator.Send(new PrintBorderCommand(request.PrintSize, request.ImageFileLocation)),
			ArchiveImageDirectory = await _mediator.Send(new ArchiveImageCommand(request.PrintSize, request.ImageFileLocation, null)),
			Source = request.InputSource,
			DeleteImage = true,

			SerialNumber = request.SerialNumber
		};

		_print.Print(printModel);

		// True only means the job was passed to the repository and no exception came back.
		return true;
	}
}
