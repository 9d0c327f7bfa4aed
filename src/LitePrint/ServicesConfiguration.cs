using System.Runtime.InteropServices;
using IXVONO.Images.DependencyInjection;
using LitePrint.ColorScience;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;

namespace LitePrint
{
    public static class ServicesConfiguration
    {
        public static IServiceCollection AddLitePrintService(this IServiceCollection services)
        {
            services.AddIxvonoImages(ImageWrapper.ImageMagick, ServiceLifetime.Singleton);
            services.AddSingleton<IColorScience, ColorScienceStandIn>();
            services.AddSingleton<IImageService, ImageService>();
            services.AddSingleton(typeof(INativeProcessorUnix), OperatingSystem.IsMacCatalyst() ? typeof(NativeProcessorMacCatalyst) : RuntimeInformation.ProcessArchitecture switch
            {
                Architecture.X64 => typeof(NativeProcessorLinuxX64),
                Architecture.X86 => typeof(NativeProcessorLinuxX32),
                _ => typeof(NativeProcessorLinuxArm32)
            });
            services.AddSingleton<IPrintSystem, PrintSystemUnix>();
            services.AddSingleton<ILitePrintService, LitePrintService>();
            services.AddHostedService<LitePrintHostedService>();
            return services;
        }
    }

    /// <summary>
    /// Sends the queued print jobs and refreshes the printers, periodically
    /// </summary>
    internal sealed class LitePrintHostedService(ILitePrintService litePrintService) : BackgroundService
    {
        protected override async Task ExecuteAsync(CancellationToken stoppingToken)
        {
            while (!stoppingToken.IsCancellationRequested)
            {
                await Task.Delay(1000, stoppingToken);
                if (LitePrintService.PausePrintService)
                {
                    continue;
                }

                litePrintService.StartPrinting();
                if (!litePrintService.IsPrinting())
                {
                    litePrintService.GetPrinterInfo();
                }
            }
        }
    }
}
