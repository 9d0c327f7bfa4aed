/*
 * Registers the application layer: MediatR handlers from every assembly already loaded into the
 * current app domain, four services as singletons shared for the app's lifetime, and the border,
 * partial matte and settings modules. Assemblies not yet loaded when this runs are not scanned, so
 * their handlers would not be registered.
 */
using HotFolderPrint.Application.Borders;
using HotFolderPrint.Application.Images;
using HotFolderPrint.Application.PartialMattes;
using HotFolderPrint.Application.Print;
using HotFolderPrint.Application.Printers.List;
using HotFolderPrint.Application.Printers.Settings;
using HotFolderPrint.Application.PartyPrint.Settings;
using HotFolderPrint.Application.Settings;
using Microsoft.Extensions.DependencyInjection;
using System;

namespace HotFolderPrint.Application.DependencyInjection;

public static class ServiceCollectionExtensions
{
    public static IServiceCollection AddApplication(this IServiceCollection services)
    {
        services.AddMediatR(config => config.RegisterServicesFromAssemblies(AppDomain.CurrentDomain.GetAssemblies()));

        services.AddSingleton<PrintersListService>();
        services.AddSingleton<PrintSizesService>();
        services.AddSingleton<PrinterSettingsAppStateService>();
        services.AddSingleton<PartyPrintSettingsService>();
        services.AddBordersModule();
        services.AddPartialMatteModule();
        services.AddSettingsModule();

        return services;
    }
}
