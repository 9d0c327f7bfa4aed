/*
 * Handles DeleteUploadCommand by reading the party print settings and asking the config files
 * repository to delete the uploaded files in the configured upload folder.
 */
using System.Threading;
using System.Threading.Tasks;
using HotFolderPrint.Application.FileSystem;
using HotFolderPrint.Application.PartyPrint.Settings;
using MediatR;

namespace HotFolderPrint.Application.PartyPrint.Photos.UseCases.DeleteUpload
{
    internal class DeleteUploadCommandHandler(
        IPartyPrintSettingsRepository partyPrintSettingsRepository,
        IConfigFilesRepository configFilesRepository)
        : IRequestHandler<DeleteUploadCommand>
    {
        private readonly IPartyPrintSettingsRepository _partyPrintSettingsRepository = partyPrintSettingsRepository;
        private readonly IConfigFilesRepository _configFilesRepository = configFilesRepository;

        public async Task Handle(DeleteUploadCommand request, CancellationToken cancellationToken)
        {
            var settings = await _partyPrintSettingsRepository.GetAsync();
            // UploadFolder is passed as read, so a null or empty value reaches the repository
            // unchanged.
            _configFilesRepository.DeleteUploadedFiles(settings.UploadFolder);
        }
    }
}
