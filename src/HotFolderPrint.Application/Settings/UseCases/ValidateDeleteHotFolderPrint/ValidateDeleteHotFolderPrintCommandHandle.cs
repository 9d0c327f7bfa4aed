/*
 * Answers whether the configured hot folder may be deleted. It asks the file system repository for
 * the files under that directory of the image types the config repository lists. It returns true
 * only when none are found.
 */
using HotFolderPrint.Application.FileSystem;
using MediatR;

namespace HotFolderPrint.Application.Settings.UseCases.ValidateDeleteHotFolderPrint
{
    internal class ValidateDeleteHotFolderPrintCommandHandle : IRequestHandler<ValidateDeleteHotFolderPrintCommand, bool>
    {
        private readonly IApplicationSettingsRepository _applicationSettingsRepository;
        private readonly IConfigFilesRepository _configFilesRepository;
        private readonly IFileSystemRepository _fileSystemRepository;

        public ValidateDeleteHotFolderPrintCommandHandle(IApplicationSettingsRepository applicationSettingsRepository, IConfigFilesRepository configFilesRepository, IFileSystemRepository fileSystemRepository)
        {
            _applicationSettingsRepository = applicationSettingsRepository;
            _configFilesRepository = configFilesRepository;
            _fileSystemRepository = fileSystemRepository;
        }

        public async Task<bool> Handle(ValidateDeleteHotFolderPrintCommand request, CancellationToken cancellationToken)
        {
            var applicationSettings = await _applicationSettingsRepository.GetAsync();
            var files = _fileSystemRepository.GetAllFiles(applicationSettings.HotFolderPrintDirectory, _configFilesRepository.GetImageFileTypes());

            // A single matching image is enough to refuse, while a folder holding only files of
            // other types passes.
            if (files.Count > 0)
            {
                return false;
            }

            return true;
        }
    }
}
