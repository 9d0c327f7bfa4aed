/*
 * Sends a single test print of an image, using the stored color settings and the given margins.
 * Unlike the regular print handlers, it does not check the print size or request a border template
 * or archive directory. It always prints one copy marked as coming from the UI.
 */
using HotFolderPrint.Application.Settings;
using MediatR;

namespace HotFolderPrint.Application.Print.UseCases.TestPrint;

internal class TestPrintCommandHandler : IRequestHandler<TestPrintCommand>
{
	private readonly IPrintRepository _print;
	private readonly IColorSettingsRepository _colorSettings;

	public TestPrintCommandHandler(
		IPrintRepository print,
		IColorSettingsRepository colorSettings)
	{
		_print = print;
		_colorSettings = colorSettings;
	}

	public async Task Handle(TestPrintCommand request, CancellationToken cancellationToken)
	{
		var colorSettings = await _colorSettings.GetAsync();

		var printModel = new PrintModel(Guid.NewGuid().ToString(), request.PrintSize, request.ImageFileLocation)
		{
			Copies = 1,
			Brightness = colorSettings.Brightness,
			Contrast = colorSettings.Contrast,
			Saturation = colorSettings.Saturation,
			Red = colorSettings.Red,
			Green = colorSettings.Green,
			Blue = colorSettings.Blue,
			AutoColor = colorSettings.AutoColor,

			Source = InputSource.UI,
			DeleteImage = true,

			SerialNumber = request.SerialNumber
		};

		_print.TestPrint(printModel, request.PrintSizeMargins);
	}
}
