/*
 * Saves an uploaded ICM profile beside the printer type's configured profiles and reports the
 * outcome to the UI. It takes the folder of the first configured profile path and writes there
 * only if no file of that name exists. After writing, it adds the new path to the shared printer
 * settings state. Problems are reported as error notifications with a key and arguments, not
 * thrown.
 */
using HotFolderPrint.Application.Printers.Repositories;
using HotFolderPrint.Application.Printers.Settings;
using MediatR;

namespace HotFolderPrint.Application.FileSystem;

internal sealed class CopyIcmFileCommandHandler(
    IPrintersConfigurationRepository configurations,
    IUiNotifier notifier,
    IFileSystemRepository files,
    PrinterSettingsAppStateService state) : IRequestHandler<CopyIcmFileCommand>
{
    private readonly IPrintersConfigurationRepository _configurations = configurations;
    private readonly IUiNotifier _notifier = notifier;
    private readonly IFileSystemRepository _files = files;
    private readonly PrinterSettingsAppStateService _state = state;

    public async Task Handle(CopyIcmFileCommand request, CancellationToken cancellationToken)
    {
        var paths = _configurations.GetPrinterIcmProfilesOptions(request.PrinterType);
        if (paths.Count == 0)
        {
            _notifier.NotifyError("IcmFileError", new string[] { request.PrinterType });
            return;
        }
        var path = Path.GetDirectoryName(paths.First());
        // Only the name part is kept, so a request name such as "sub/a.icm" is written as "a.icm"
        // in the profile folder.
        var fileName = Path.GetFileName(request.FileName);
        var fullPath = _files.GetLocalFilePath(path, fileName);
        // An existing file is never overwritten; the request ends with an error notification
        // instead.
        if (File.Exists(fullPath))
        {
            _notifier.NotifyError("IcmFileExists", new string[] { fileName });
            return;
        }

        await File.WriteAllBytesAsync(fullPath, request.Content);
        _notifier.NotifySuccess("AddedIcmFile", new string[] { fileName });
        _state.AddIcmFile(fullPath);
    }
}
