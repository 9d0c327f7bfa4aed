/*
 * Registers PartialMatteState as a scoped service, one instance per scope, and returns the same
 * collection so registration calls can chain.
 */
using HotFolderPrint.Application.PartialMattes.DataAccess;
using Microsoft.Extensions.DependencyInjection;

namespace HotFolderPrint.Application.PartialMattes
{
    public static class PartialMatteModule
    {
        public static IServiceCollection AddPartialMatteModule(this IServiceCollection services)
        {
            services.AddScoped<PartialMatteState>();
            return services;
        }
    }
}
