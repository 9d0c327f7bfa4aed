/*
 * Registers ApplicationSettingsState as scoped. Handlers resolved in the same scope share one
 * subject, while each other scope gets its own.
 */
using HotFolderPrint.Application.Settings.DataAccess;
using Microsoft.Extensions.DependencyInjection;

namespace HotFolderPrint.Application.Settings
{
    internal static class SettingsModule
    {
        public static IServiceCollection AddSettingsModule(this IServiceCollection services)
        {
            services.AddScoped<ApplicationSettingsState>();
            return services;
        }
    }
}
