using HotFolderPrint.Application.PartyPrint.Settings;
using MediatR;

namespace HotFolderPrint.Application.Settings.UseCases.ValidateHotfolderPrintDirectory
{
    internal class ValidateHotfolderPrintDirectroyCommandHandle : IRequestHandler<ValidateHotfolderPrintDirectoryCommand, bool>
    {
        private readonly IPartyPrintSettingsRepository _partyPrintSettingsRepository;

        public ValidateHotfolderPrintDirectroyCommandHandle(IPartyPrintSettingsRepository partyPrintSettingsRepository)
        {
            _partyPrintSettingsRepository = partyPrintSettingsRepository;
        }

        public async Task<bool> Handle(ValidateHotfolderPrintDirectoryCommand request, CancellationToken cancellationToken)
        {
            var partyprintSettingsModel = await _partyPrintSettingsRepository.GetAsync();

            if (string.IsNullOrEmpty(partyprintSettingsModel.UploadFolder))
            {
                return true;
            }

            if (partyprintSettingsModel.UploadFolder == request.HotfolderPrintDirectory ||
                partyprintSettingsModel.UploadFolder.Contains(request.HotfolderPrintDirectory) ||
                request.HotfolderPrintDirectory.Contains(partyprintSettingsModel.UploadFolder))
            {
                return false;
            }

            return true;
        }
    }
}
