/*
 * Checks that a proposed hot folder does not overlap the party print upload folder. A null or
 * empty upload folder means there is no conflict. Otherwise both paths get exactly one trailing
 * separator, and the check fails when they are equal or either one lies inside the other.
 */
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

            // Compared as folders: a sibling whose name only starts with the other's is no overlap
            var uploadFolder = Path.TrimEndingDirectorySeparator(partyprintSettingsModel.UploadFolder) + Path.DirectorySeparatorChar;
            var hotfolderPrintDirectory = Path.TrimEndingDirectorySeparator(request.HotfolderPrintDirectory) + Path.DirectorySeparatorChar;

            // The comparison is ordinal, so paths that differ only in letter case count as
            // different. Example with / as the separator: upload /data/up and hot folder
            // /data/up/hot become /data/up/ and /data/up/hot/. The second starts with the first,
            // so the result is false.
            if (uploadFolder == hotfolderPrintDirectory ||
                uploadFolder.StartsWith(hotfolderPrintDirectory, StringComparison.Ordinal) ||
                hotfolderPrintDirectory.StartsWith(uploadFolder, StringComparison.Ordinal))
            {
                return false;
            }

            return true;
        }
    }
}
