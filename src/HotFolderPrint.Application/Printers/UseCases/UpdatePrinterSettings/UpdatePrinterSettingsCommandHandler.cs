/*
 * Rebuilds the printer repository's in-memory setup. It reloads each printer's sizes, then reads
 * all stored printer settings and the selected partial mattes and hands both to the repository.
 */
using HotFolderPrint.Application.PartialMattes;
using HotFolderPrint.Application.Printers.Repositories;
using MediatR;
using System;
using System.Threading.Tasks;

namespace HotFolderPrint.Application.Printers.UseCases.UpdatePrinterSettings;

internal class UpdatePrinterSettingsCommandHandler : IRequestHandler<UpdatePrinterSettingsCommand>
{
	private readonly IPrintersRepository _printersRepository;
	private readonly IPrinterSettingsRepository _printerSettingsRepository;
	private readonly IPartialMatteRepository _partialMatteRepository;

	public UpdatePrinterSettingsCommandHandler(
		IPrintersRepository printersRepository,
		IPrinterSettingsRepository printerSettingsRepository,
		IPartialMatteRepository partialMatteRepository)
	{
		_printersRepository = printersRepository;
		_printerSettingsRepository = printerSettingsRepository;
		_partialMatteRepository = partialMatteRepository;
	}

	public async Task Handle(UpdatePrinterSettingsCommand request, CancellationToken cancellationToken)
	{
		_printersRepository.LoadPrinterSizes(); // the settings go with the sizes of each printer
		// Sizes are loaded before this call. Both reads finish, settings first, before
		// SetPrinterSettings runs.
		_printersRepository.SetPrinterSettings(
			await _printerSettingsRepository.GetAllPrinterSettingsAsync(),
			await _partialMatteRepository.GetAllSelectedAsync());
	}
}
