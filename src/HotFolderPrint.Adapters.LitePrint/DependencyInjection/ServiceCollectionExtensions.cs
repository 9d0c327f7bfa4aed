/*
 * Registers the LitePrint adapter in the dependency-injection container. On non-Windows hosts it
 * first points the LitePrint library's resource directory at the base application path of an
 * already-registered FileSystemConfiguration instance. It then adds the library's own services,
 * transient adapter implementations of the application's repository and service interfaces,
 * singleton equality comparers for printer models, and two hosted services that the host starts.
 * On non-Windows, callers must register the FileSystemConfiguration instance before calling this
 * method.
 */
using System.Collections.Generic;
using HotFolderPrint.Adapters.LitePrint.Image;
using HotFolderPrint.Adapters.LitePrint.Print;
using HotFolderPrint.Adapters.LitePrint.Printers;
using HotFolderPrint.Application;
using HotFolderPrint.Application.FileSystem;
using HotFolderPrint.Application.Print;
using HotFolderPrint.Application.PartyPrint.PrinterCapabilities;
using HotFolderPrint.Application.Printers;
using HotFolderPrint.Application.Printers.Repositories;
using Microsoft.Extensions.DependencyInjection;
using PrinterInfoModel = LitePrint.Models.PrinterInfoModel;

namespace HotFolderPrint.Adapters.LitePrint.DependencyInjection;

public static class ServiceCollectionExtensions
{
    public static IServiceCollection AddLitePrintAdapter(this IServiceCollection services)
    {
        if (
            !System.Runtime.InteropServices.RuntimeInformation.IsOSPlatform(
                System.Runtime.InteropServices.OSPlatform.Windows))
        {
            // Descriptors without an instance give null, which OfType drops; if several
            // configurations exist the last one wins, and if none exists Last throws
            // InvalidOperationException.
            var folder = services.Select(x => x.ImplementationInstance).OfType<FileSystemConfiguration>().Last().BaseApplicationPath;
            global::LitePrint.ResourceFileExt.SetResourceDirectory(folder);
        }

        // The library's services, including the global::LitePrint.IImageService consumed by
        // ImageService, are added before the adapter types that depend on them.
        global::LitePrint.ServicesConfiguration.AddLitePrintService(services);

        services.AddTransient<IPrintersRepository, PrintersRepository>();
        services.AddTransient<Application.Printers.Repositories.IPrintersConfigurationRepository, PrintersConfigurationRepository>();
        services.AddTransient<IPrintRepository, PrintRepository>();
        services.AddTransient<IImageService, ImageService>();
        services.AddTransient<HotFolderPrint.Application.IPhotostripService, Photostrip.PhotostripService>();
        services.AddTransient<IPrinterCapabilitiesRepository, PrinterCapabilitiesRepository>();
        // Singleton lifetime means one comparer instance per interface is shared for the
        // container's lifetime.
        services.AddSingleton<IEqualityComparer<List<PrinterInfoModel>>, PrinterInfoModelListEqualityComparer>();
        services.AddSingleton<IEqualityComparer<PrinterInfoModel>, PrinterInfoModelEqualityComparer>();
        services.AddSingleton<IEqualityComparer<List<Printer>>, PrinterListEqualityComparer>();
        services.AddSingleton<IEqualityComparer<Printer>, PrinterEqualityComparer>();

        services.AddHostedService<LitePrintPrintersEventHostedService>();
        services.AddHostedService<LitePrintPrintEventHostedService>();
        
        return services;
    }
}
