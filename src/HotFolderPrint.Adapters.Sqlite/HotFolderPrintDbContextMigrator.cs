using Microsoft.EntityFrameworkCore;

namespace HotFolderPrint.Adapters.Sqlite;

internal class HotFolderPrintDbContextMigrator : IDbContextMigrator
{
    private readonly HotFolderPrintDbContext _context;

    public HotFolderPrintDbContextMigrator(HotFolderPrintDbContext context)
    {
        _context = context;
    }

    // Migrations holds only the model snapshot (no migration), so the schema is created from the model
    public async Task MigrateAsync()
    {
        await _context.Database.EnsureCreatedAsync();
    }
}
