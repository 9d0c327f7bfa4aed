/*
 * Runs the database integrity check at startup by awaiting
 * IDatabaseIntegrityService.EnsureIntegrityAsync, so any exception from that call reaches whatever
 * runs the task.
 */
using HotFolderPrint.Application;
using HotFolderPrint.Application.LifeCycles;
using Microsoft.Extensions.Configuration;

namespace HotFolderPrint.Maui.LifeCycles.StartupTasks;

/// <summary>
/// Declares InitializeDatabaseStartupTask as a dependency of this task.
/// </summary>
[DependsOn(typeof(InitializeDatabaseStartupTask))]
internal class EnsureDatabaseIntegrityStartupTask : IStartupTask
{
    private readonly IDatabaseIntegrityService _integrityService;

    public EnsureDatabaseIntegrityStartupTask(IDatabaseIntegrityService integrityService)
    {
        _integrityService = integrityService;
    }

    public async Task RunAsync()
    {
        await _integrityService.EnsureIntegrityAsync();
    }
}
