/*
 * Startup task that creates the app's fixed set of local working folders, including the nested
 * Res/Data path, and then deletes the files in Images and Templates. All of the work runs
 * synchronously inside RunAsync, which returns an already completed task.
 */
using HotFolderPrint.Application.FileSystem;
using HotFolderPrint.Application.LifeCycles;

using Microsoft.Extensions.Logging;

namespace HotFolderPrint.Maui.LifeCycles.StartupTasks;

public sealed class CreateLocalFoldersStartupTask : IStartupTask {
    private readonly IFileSystemRepository _fileSystemRepository;
    private readonly ILogger<CreateLocalFoldersStartupTask> _logger;

    public CreateLocalFoldersStartupTask(
        IFileSystemRepository fileSystemRepository, ILogger<CreateLocalFoldersStartupTask> logger) {
        _fileSystemRepository = fileSystemRepository;
        _logger = logger;
    }

    public Task RunAsync() {
        _logger.LogInformation("FileSystemStartupTask::RunAsync()");

        // The returned values are discarded because only the side effect of creating each folder
        // is needed here.
        _ = _fileSystemRepository.CreateLocalDirectory("Prints");
        _ = _fileSystemRepository.CreateLocalDirectory("Images");
        _ = _fileSystemRepository.CreateLocalDirectory("Templates");
        _ = _fileSystemRepository.CreateLocalDirectory("Borders");
        _ = _fileSystemRepository.CreateLocalDirectory("PartialMattes");
        _ = _fileSystemRepository.CreateLocalDirectory("Archives");
        _ = _fileSystemRepository.CreateLocalDirectory("PartyPrint");
        _ = _fileSystemRepository.CreateLocalDirectory("Res/Data");

        // Ensure cached native app resources are removed between used.
        _fileSystemRepository.DeleteFiles(_fileSystemRepository.GetLocalDirectory("Images"));
        _fileSystemRepository.DeleteFiles(_fileSystemRepository.GetLocalDirectory("Templates"));

        // Task.CompletedTask meets the async IStartupTask contract without an async state machine.
        // Any exception from the calls above is thrown directly out of RunAsync rather than stored
        // in a task, and the standup handler's try block still catches it.
        return Task.CompletedTask;
    }
}
