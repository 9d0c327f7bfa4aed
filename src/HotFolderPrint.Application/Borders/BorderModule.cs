/*
 * Registers BorderState as scoped, so each dependency-injection scope shares one instance; returns
 * the collection for chaining.
 */
using HotFolderPrint.Application.Borders.DataAccess;
using Microsoft.Extensions.DependencyInjection;

namespace HotFolderPrint.Application.Borders;

public static class BorderModule
{
    public static IServiceCollection AddBordersModule(this IServiceCollection services)
    {
        services.AddScoped<BorderState>();
        return services;
    }
}
