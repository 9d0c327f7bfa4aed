/*
 * On shutdown, deletes files in the Staging folder under the configured base application path,
 * doing the work synchronously and returning an already-completed task.
 */
using HotFolderPrint.Application.FileSystem;
using HotFolderPrint.Application.LifeCycles;

namespace HotFolderPrint.Maui.LifeCycles.Closing;

sealed public class StagingFolderCleanupTeardownTask : ITeardownTask
{
    private readonly IFileSystemRepository _fileSystem;
    private readonly FileSystemConfiguration _configuration;

    public StagingFolderCleanupTeardownTask(IFileSystemRepository fileSystem, FileSystemConfiguration configuration)
    {
        _fileSystem = fileSystem;
        _configuration = configuration;
    }
    public Task RunAsync()
    {
        // The path is rebuilt from configuration on each run, so it follows the current
        // BaseApplicationPath value.
        _fileSystem.DeleteFiles(Path.Combine(_configuration.BaseApplicationPath, "Staging"));

        return Task.CompletedTask;
    }
}
