/*
 * Registers the update client and the update service in the container. The client's settings come
 * from a factory that reads the Shield URL, app ID and environment ID from the container's
 * configuration, and adds the device ID and a three-part version.
 */
using System.Reflection;
using IXVONO.Pi.DeviceInfo;
using HotFolderPrint.Application.Update;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Shield.Client.Api;

namespace HotFolderPrint.Adapters.Shield.DependencyInjection;

public static class ServiceCollectionExtensions
{
    // extension method: add shield
    public static IServiceCollection AddUpdateAdapter(this IServiceCollection services, IConfiguration config)
    {
        var versionParts = Assembly.GetEntryAssembly()!.GetName().Version!.ToString().Split('.');
        if (versionParts.Length < 3)
            throw new InvalidOperationException("Invalid Version");
        
        services.AddShield(
            sp =>
            {
                var version = new Version($"{versionParts[0]}.{versionParts[1]}.{versionParts[2]}");
                var deviceInfoService = sp.GetRequiredService<IDeviceInfoService>();

                var shieldUrl = new Uri(sp.GetRequiredService<IConfiguration>()["Shield:Url"]!);
                var appId = sp.GetRequiredService<IConfiguration>()["Shield:AppId"]!;
                var appEnvId = sp.GetRequiredService<IConfiguration>()["Shield:AppEnvId"]!;
                return new ShieldClientApiConfig(shieldUrl, new Guid(appId), new Guid(appEnvId), deviceInfoService.DeviceId, version);
            }, false);

        services.AddSingleton<ShieldService>();
        // This forwards to the same singleton, so both service types share one instance and one
        // event subscription.
        services.AddSingleton<IUpdateService>(sp => sp.GetRequiredService<ShieldService>());

        return services;
    }
}
