namespace HotFolderPrint.Adapters.Sqlite;

public interface IDbContextSeeder
{
    Task SeedAsync();
}
