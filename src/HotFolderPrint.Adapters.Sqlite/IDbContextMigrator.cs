namespace HotFolderPrint.Adapters.Sqlite;

public interface IDbContextMigrator
{
    Task MigrateAsync();
}
