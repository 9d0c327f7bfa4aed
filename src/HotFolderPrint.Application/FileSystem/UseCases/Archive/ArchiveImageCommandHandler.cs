/*
 * Archives a print's images according to application settings. With archiving off it returns null
 * at once; otherwise it ensures the Archives/<print size> folder exists. When border images are
 * not archived, the front and back files are copied there and null is returned; when they are,
 * nothing is copied and the folder path is returned instead.
 */
using HotFolderPrint.Application.Settings;
using MediatR;
using Microsoft.Extensions.Logging;

namespace HotFolderPrint.Application.FileSystem.UseCases.Archive;

internal class ArchiveImageCommandHandler(IApplicationSettingsRepository applicationSettings, IFileSystemRepository fileSystemRepository,
    ILogger<ArchiveImageCommandHandler> logger) : IRequestHandler<ArchiveImageCommand, string>
{
    private readonly IApplicationSettingsRepository _applicationSettings = applicationSettings;
    private readonly IFileSystemRepository _fileSystemRepository = fileSystemRepository;
    private readonly ILogger<ArchiveImageCommandHandler> _logger = logger;

    public async Task<string> Handle(ArchiveImageCommand request, CancellationToken cancellationToken)
    {
        var applicationSetting = await _applicationSettings.GetAsync();
        if (!applicationSetting.ArchiveImages)
        {
            return null;
        }
        string archiveFolder = _fileSystemRepository.GetLocalDirectory(new string[] { Directories.Archives, request.PrintSize });
        // The folder is created in both branches below, even when only its path is returned.
        archiveFolder = _fileSystemRepository.CreateLocalDirectory(archiveFolder);


        if (!applicationSetting.ArchiveBorderImages)
        {
            try
            {
                if (File.Exists(request.ImageFilenameFront))
                {
                    string destinationFrontFile = Path.Combine(archiveFolder, Path.GetFileName(request.ImageFilenameFront));
                    // Overwrite is on, so archiving a file with the same name again replaces the
                    // earlier copy.
                    File.Copy(request.ImageFilenameFront, destinationFrontFile, true);
                }
               

                // The back image is optional, and a null or empty path skips it; both copies share
                // one try, so a failed front copy also skips the back.
                if (!string.IsNullOrEmpty(request.ImageFilenameBack) && File.Exists(request.ImageFilenameBack))
                {
                    string destinationBackFile = Path.Combine(archiveFolder, Path.GetFileName(request.ImageFilenameBack));
                    File.Copy(request.ImageFilenameBack, destinationBackFile, true);
                }
               
            }
            catch (Exception e)
            {
                _logger.LogError($"Failed to copy file to archives directory {e}");
            }
        }
        else
        {
            return archiveFolder;
        }

        return null;
    }
}
