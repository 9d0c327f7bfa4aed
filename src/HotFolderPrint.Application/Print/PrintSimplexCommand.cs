/*
 * Request to print one image on one side. It carries the image path, print size name, copy count,
 * input source and printer serial, and its handler answers true or false.
 */
using MediatR;

namespace HotFolderPrint.Application.Print;

public sealed class PrintSimplexCommand : IRequest<bool>
{
	public string ImageFileLocation { get; }

	public string PrintSize { get; }

	public int Copies { get; }
	public InputSource InputSource { get; }
	public string SerialNumber { get; }

	public PrintSimplexCommand(string imageFileLocation, string printSize, int copies, InputSource inputSource, string serialNumber)
	{
		ImageFileLocation = imageFileLocation;
		PrintSize = printSize;
		Copies = copies;
		InputSource = inputSource;
		SerialNumber = serialNumber;
	}
}
