// Stand-in for Shield.Client.Api, the maker's update client (not served). It reaches no update server:
// it offers an update only when its own setting "Shield:StandInUpdateVersion" names a version newer than
// the running one, and it grants nothing else.
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace Shield.Client.Api;

public interface IShieldClientApi
{
    event EventHandler<UpdateDto> UpdateAvailableEvent;

    Task Connect();

    Task<UpdateDto?> CheckForUpdate();
}

public class UpdateDto
{
    public string Version { get; set; } = string.Empty;

    public string InstallCommandWindows { get; set; } = string.Empty;
}

public record ShieldClientApiConfig(Uri Url, Guid AppId, Guid AppEnvId, string DeviceId, Version Version);

public class ShieldClientApi(ShieldClientApiConfig config, IConfiguration? configuration) : IShieldClientApi
{
    public event EventHandler<UpdateDto>? UpdateAvailableEvent;

    public Task Connect() => Task.CompletedTask;

    public Task<UpdateDto?> CheckForUpdate()
    {
        var offered = configuration?["Shield:StandInUpdateVersion"];
        if (!Version.TryParse(offered, out var version) || version <= config.Version)
        {
            return Task.FromResult<UpdateDto?>(null);
        }

        var update = new UpdateDto { Version = version.ToString(), InstallCommandWindows = $"HotFolderPrint_{version}.msi" };
        return Task.FromResult<UpdateDto?>(update);
    }
}

public static class ServiceCollectionExtensions
{
    public static IServiceCollection AddShield(this IServiceCollection services, Func<IServiceProvider, ShieldClientApiConfig> config, bool autoConnect)
    {
        services.AddSingleton<IShieldClientApi>(sp => new ShieldClientApi(config(sp), sp.GetService<IConfiguration>()));
        return services;
    }
}
