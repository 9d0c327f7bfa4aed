/*
 * Defines the Entity Framework Core model for the SQLite store: one DbSet per stored entity, the
 * key of each entity, and the link from a printer to its margins. A second class lets design-time
 * tooling build the context without the application's startup. At run time the options come in
 * through the constructor, so the caller chooses the connection.
 */
using HotFolderPrint.Adapters.Sqlite.Borders;
using HotFolderPrint.Adapters.Sqlite.HotFolderPrint;
using HotFolderPrint.Adapters.Sqlite.Metrics;
using HotFolderPrint.Adapters.Sqlite.PartialMattes;
using HotFolderPrint.Adapters.Sqlite.PartyPrint;
using HotFolderPrint.Adapters.Sqlite.Printers;
using HotFolderPrint.Adapters.Sqlite.Settings;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Design;

namespace HotFolderPrint.Adapters.Sqlite;

internal class HotFolderPrintDbContext : DbContext
{
    public virtual DbSet<BorderEntity> Borders { get; set; }
    public virtual DbSet<PartialMatteEntity> PartialMattes { get; set; }
    public virtual DbSet<PrinterSettingsEntity> PrinterSettings { get; set; }
    public virtual DbSet<PartyPrintSettingsEntity> PartyPrintSettings { get; set; }
    public virtual DbSet<ApplicationSettingsEntity> ApplicationSettings { get; set; }
    public virtual DbSet<ColorSettingsEntity> ColorSettings { get; set; }    
    public virtual DbSet<MetricsEntity> Metrics { get; set; }
    public virtual DbSet<PrintSizeMarginsEntity> PrintSizeMargins { get; set; }

    public HotFolderPrintDbContext(DbContextOptions<HotFolderPrintDbContext> options) : base(options)
    {
        
    }

    /// <summary>
    /// Entities without an Id property get explicit keys here. ColorSettingsEntity is not
    /// configured and takes Id as its key by convention.
    /// </summary>
    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
        base.OnModelCreating(modelBuilder);

        modelBuilder.Entity<PrinterSettingsEntity>(options =>
        {
            options.HasKey(x => x.SerialNumber);

            // Margin rows point to their printer by serial number. Deleting a PrinterSettings row
            // also deletes its margin rows.
            options.HasMany(x => x.PrintSizeMargins).WithOne(x => x.PrinterSettings).HasForeignKey(x => x.SerialNumber)
                .OnDelete(DeleteBehavior.Cascade);

        });

        modelBuilder.Entity<PartyPrintSettingsEntity>(options =>
        {
            options.HasKey(x => x.Identifier);
        });

        modelBuilder.Entity<ApplicationSettingsEntity>(options =>
        {
            options.HasKey(x => x.Id);
        });

        modelBuilder.Entity<BorderEntity>(options =>
        {
            // A border is identified by name, size and orientation, and the seeder takes all three
            // from the file name. Two files that parse to the same three values collide.
            options.HasKey(x => new { x.Name, x.Size, x.Orientation });
        });

        modelBuilder.Entity<PartialMatteEntity>(options =>
        {
            options.HasKey(x => new { x.Name, x.Size, x.Orientation });
        });

        modelBuilder.Entity<MetricsEntity>(options =>
        {
            options.HasKey(x => x.Id);
        });

        modelBuilder.Entity<PrintSizeMarginsEntity>(options =>
        {
            // Allows at most one margin row per printer and print size.
            options.HasKey(x => new { x.SerialNumber, x.PrintSize });
        });
    }
}

/// <summary>
/// Used by EF Core tooling such as migrations. The SQLite source named "migrations" is only for
/// that design-time use.
/// </summary>
internal sealed class HotFolderPrintDbContextFactory : IDesignTimeDbContextFactory<HotFolderPrintDbContext>
{
    public HotFolderPrintDbContext CreateDbContext(string[] args)
    {
        var builder = new DbContextOptionsBuilder<HotFolderPrintDbContext>();

        builder.UseSqlite("Data Source=migrations");

        return new HotFolderPrintDbContext(builder.Options);
    }
}
