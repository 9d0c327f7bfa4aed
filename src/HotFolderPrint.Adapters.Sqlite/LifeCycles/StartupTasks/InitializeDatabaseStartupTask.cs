using HotFolderPrint.Adapters.Sqlite;
using HotFolderPrint.Application.LifeCycles;
using HotFolderPrint.Application.Settings;

namespace HotFolderPrint.Maui.LifeCycles.StartupTasks;

// Creates the database and seeds it; EnsureDatabaseIntegrityStartupTask depends on it
public sealed class InitializeDatabaseStartupTask : IStartupTask
{
    private readonly IDbContextMigrator _migrator;
    private readonly IDbContextSeeder _seeder;
    private readonly IApplicationSettingsRepository _applicationSettings;

    public InitializeDatabaseStartupTask(IDbContextMigrator migrator, IDbContextSeeder seeder, IApplicationSettingsRepository applicationSettings)
    {
        _migrator = migrator;
        _seeder = seeder;
        _applicationSettings = applicationSettings;
    }

    public async Task RunAsync()
    {
        await _migrator.MigrateAsync();
        await _seeder.SeedAsync();
        // the default settings row, before the hosted services read it side by side
        await _applicationSettings.GetAsync();
    }
}
