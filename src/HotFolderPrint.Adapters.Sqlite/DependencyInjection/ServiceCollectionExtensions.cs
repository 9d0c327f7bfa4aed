/*
 * Registers the SQLite persistence adapter with dependency injection. This covers the EF Core
 * context bound to the given connection string, the integrity, migration and seeding services, and
 * a repository implementation for each application interface. Every registration here is
 * transient, so each consumer that is resolved receives its own new instance.
 */
using HotFolderPrint.Adapters.Sqlite.Borders;
using HotFolderPrint.Adapters.Sqlite.HotFolderPrint;
using HotFolderPrint.Adapters.Sqlite.Metrics;
using HotFolderPrint.Adapters.Sqlite.PartialMattes;
using HotFolderPrint.Adapters.Sqlite.PartyPrint;
using HotFolderPrint.Adapters.Sqlite.Printers;
using HotFolderPrint.Adapters.Sqlite.Printers.Repositories;
using HotFolderPrint.Adapters.Sqlite.Settings;
using HotFolderPrint.Application;
using HotFolderPrint.Application.Borders;
using HotFolderPrint.Application.Metrics;
using HotFolderPrint.Application.PartialMattes;
using HotFolderPrint.Application.PartyPrint.Settings;
using HotFolderPrint.Application.Printers.Repositories;
using HotFolderPrint.Application.Settings;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;

namespace HotFolderPrint.Adapters.Sqlite.DependencyInjection;

public static class ServiceCollectionExtensions
{
    public static IServiceCollection AddSqliteAdapter(this IServiceCollection services, string connectionString)
    {
        // Because the context is transient, every repository or service that depends on it gets a
        // separate context. Change tracking and connection state are therefore not shared between
        // them.
        services.AddDbContext<HotFolderPrintDbContext>(options =>
        {
            options.UseSqlite(connectionString);
            // Queries default to no-tracking, so loaded entities are not change-tracked. Code that
            // updates loaded entities must attach them or ask for tracking explicitly.
            options.UseQueryTrackingBehavior(QueryTrackingBehavior.NoTracking);
        }, ServiceLifetime.Transient);

        services.AddTransient<IDatabaseIntegrityService, HotFolderPrintDbIntegrityService>();
        services.AddTransient<IDbContextMigrator, HotFolderPrintDbContextMigrator>();

        services.AddTransient<IPrinterSettingsRepository, PrinterSettingsRepository>();
        services.AddTransient<IPartyPrintSettingsRepository, PartyPrintSettingsRepository>();
        services.AddTransient<IApplicationSettingsRepository, ApplicationSettingsRepository>();
        services.AddTransient<IColorSettingsRepository, ColorSettingsRepository>();
        services.AddTransient<IBorderRepository, BorderRepository>();
        services.AddTransient<IPartialMatteRepository, PartialMatteRepository>();
        services.AddTransient<IMetricsRepository, MetricsRepository>();
        services.AddTransient<IDbContextSeeder, HotFolderPrintDbContextSeeder>();
        // Returns the same collection so further registrations can be chained.
        return services;
    }
}
