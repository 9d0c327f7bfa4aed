/*
 * Picks the border template for a print job. It works out an orientation from the printer's
 * cropping area for the size, or from the image itself when that area is not square. It then asks
 * the mediator for the matching border and returns its result.
 */
using HotFolderPrint.Application.Borders.UseCases;
using HotFolderPrint.Application.Printers.Repositories;
using MediatR;
using System;
using System.Threading.Tasks;
using HotFolderPrint.Application.Common;

namespace HotFolderPrint.Application.Print.UseCases.PrintBorder;

internal class PrintBorderCommandHandler : IRequestHandler<PrintBorderCommand, string>
{
	private readonly IImageService _imageService;
	private readonly IPrintersRepository _printersRepository;
	private readonly IMediator _mediator;

	public PrintBorderCommandHandler(
		IImageService imageService,
		IPrintersRepository printersRepository,
		IMediator mediator)
	{
		_imageService = imageService;
		_printersRepository = printersRepository;
		_mediator = mediator;
	}

	public async Task<string> Handle(PrintBorderCommand request, CancellationToken cancellationToken)
	{
		# region Get Image Orientation For Print Job

		ImageOrientation imageOrientation;

		var cropDefinition = _printersRepository.GetPrinterCroppingDefinition(request.PrintSize);
		// A square crop area gives Square whatever the image is, and the image file is not read at
		// all.
		if (cropDefinition.Width == cropDefinition.Height)
		{
			imageOrientation = ImageOrientation.Square;
		}
		else
		{
			var imageDimensions = _imageService.GetImageDimensions(request.ImageFilename);
			// Any orientation other than Landscape, including a square image on a non-square size,
			// falls to Portrait.
			if (imageDimensions.Orientation == ImageOrientation.Landscape)
			{
				imageOrientation = ImageOrientation.Landscape;
			}
			else
			{
				imageOrientation = ImageOrientation.Portrait;
			}
		}

		# endregion Get Image Orientation For Print Job

		return await _mediator.Send(new GetBorderCommand(request.PrintSize, imageOrientation), cancellationToken);
	}
}
