/*
 * Request for the border template path that fits a print size and an image.
 */
using MediatR;

namespace HotFolderPrint.Application.Print.UseCases.PrintBorder;

public sealed class PrintBorderCommand : IRequest<string>
{
	public string PrintSize { get; }
	public string ImageFilename { get; }

	public PrintBorderCommand(string printSize, string imageFilename)
	{
		PrintSize = printSize;
		ImageFilename = imageFilename;
	}
}
