/*
 * Prints a two-sided job. It checks that the requested size is offered by some printer and
 * supplies a blank back image when none is given. It then builds a print model from the stored
 * color settings and the request, and passes it to the print repository. The border template and
 * archive directory come from two mediator requests sent one after the other, and both finish
 * before the job is submitted. A bad size is reported to the UI rather than returned.
 */
using HotFolderPrint.Application.Borders.UseCases;
using HotFolderPrint.Application.FileSystem;
using HotFolderPrint.Application.FileSystem.UseCases.Archive;
using HotFolderPrint.Application.Print.UseCases.PrintBorder;
using HotFolderPrint.Application.Printers;
using HotFolderPrint.Application.Printers.Repositories;
using HotFolderPrint.Application.Settings;
using MediatR;
using Microsoft.Extensions.Logging;

namespace HotFolderPrint.Application.Print;

internal class PrintDuplexCommandHandler : IRequestHandler<PrintDuplexCommand>
{
	private readonly IPrintRepository _print;
	private readonly IPrintersRepository _printers;
	private readonly IUiNotifier _uiNotifier;
	private readonly ILogger<PrintDuplexCommandHandler> _logger;
	private readonly IColorSettingsRepository _colorSettings;
	private readonly IFileSystemRepository _fileSystem;
	private readonly IMediator _mediator;

	public PrintDuplexCommandHandler(
		IPrintRepository print,
		IPrintersRepository printers,
		IUiNotifier uiNotifier,
		ILogger<PrintDuplexCommandHandler> logger,
		IColorSettingsRepository colorSettings,
		IFileSystemRepository fileSystem,
		IMediator mediator)
	{
		_print = print;
		_printers = printers;
		_uiNotifier = uiNotifier;
		_logger = logger;
		_colorSettings = colorSettings;
		_fileSystem = fileSystem;
		_mediator = mediator;
	}

	public async Task Handle(PrintDuplexCommand request, CancellationToken cancellationToken)
	{
		# region Valid Print Size

		// Flattens the sizes of every printer into one list, so the size is accepted if any
		// printer lists it.
		var allPrintSizes = _printers.GetAvailablePrintSizes()
			.SelectMany(x => x.PrintSizes)
			.Select(x => x.Size)
			.ToList();

		if (!allPrintSizes.Contains(request.PrintSize))
		{
			_logger.LogError("Cannot Find Print Size");
			_uiNotifier.NotifyError("InvalidPrintSize", [request.PrintSize]);
			// Nothing is printed, and the caller gets no result that tells this apart from
			// success.
			return;
		}

		# endregion Valid Print Size

		var colorSettings = await _colorSettings.GetAsync();

		var backImageFileLocation = request.BackImageFileLocation;
		if (string.IsNullOrEmpty(backImageFileLocation))
		{
			// A null or empty back location is replaced by a copy of the bundled blank image,
			// saved in staging under a new unique name, so the print model always has a back
			// image.
			backImageFileLocation = _fileSystem.CopyFileToLocation(
				_fileSystem.GetLocalFilePath("Res", "BlankImage.jpg"),
				"Staging",
				$"{Guid.NewGuid()}.jpg");
		}

		// The archive request gets the back location exactly as the request gave it, not the blank
		// substitute chosen above.
		var printModel = new PrintModel(Guid.NewGuid().ToString(), request.PrintSize, request.FrontImageFileLocation)
		{
			ImageFilenameBack = backImageFileLocation,
			Brightness = colorSettings.Brightness,
			Contrast = colorSettings.Contrast,
			Saturation = colorSettings.Saturation,
			Red = colorSettings.Red,
			Green = colorSettings.Green,
			Blue = colorSettings.Blue,
			AutoColor = colorSettings.AutoColor,

			TemplateFilename = await _mediator.Send(new PrintBorderCommand(request.PrintSize, request.FrontImageFileLocation)),
			ArchiveImageDirectory = await _mediator.Send(new ArchiveImageCommand(request.PrintSize, request.FrontImageFileLocation, request.BackImageFileLocation)),
			Source = request.InputSource,
			Copies = request.Copies,
			DeleteImage = true,
			SerialNumber = request.SerialNumber,
			RotateFront = request.RotateFront,
			RotateBack = request.RotateBack
		};

		_print.Print(printModel);

		_uiNotifier.NotifySuccess("PrintJobSubmitted");
	}
}
