using HotFolderPrint.Adapters.Sqlite;
using HotFolderPrint.Application.LifeCycles;

namespace HotFolderPrint.Maui.LifeCycles.StartupTasks;

// Creates the database and seeds it; 004's EnsureDatabaseIntegrityStartupTask depends on it
public sealed class InitializeDatabaseStartupTask : IStartupTask
{
    private readonly IDbContextMigrator _migrator;
    private readonly IDbContextSeeder _seeder;

    public InitializeDatabaseStartupTask(IDbContextMigrator migrator, IDbContextSeeder seeder)
    {
        _migrator = migrator;
        _seeder = seeder;
    }

    public async Task RunAsync()
    {
        await _migrator.MigrateAsync();
        await _seeder.SeedAsync();
    }
}
