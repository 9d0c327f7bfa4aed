using HotFolderPrint.Web.Api.V3_0.Clients;
using Microsoft.Extensions.DependencyInjection;
using RestEase.HttpClientFactory;

namespace HotFolderPrint.Web.Api.V3_0.DependencyInjection;

/// <summary>
/// Extends the <see cref="IServiceCollection"/> class to add API functionality.
/// </summary>
public static class ServiceCollectionExtensions
{
    /// <summary>
    /// Adds the client interface to the web services to the <see cref="IServiceCollection"/>.
    /// </summary>
    /// <param name="services">The <see cref="IServiceCollection"/> parameter</param>
    /// <param name="serviceUri">The base service <see cref="Uri"/>.</param>
    /// <param name="timeoutFromMinutes">The HTTP client timeout in minutes.</param>
    public static IServiceCollection AddHotFolderPrintWeb(
        this IServiceCollection services,
        Uri serviceUri,
        int timeoutFromMinutes)
    {
        // REST client calls.
        services.AddRestEaseClient<INodesClient>(serviceUri).ConfigureHttpClient(x => x.Timeout = TimeSpan.FromMinutes(timeoutFromMinutes));
        // Every client shares this base address and timeout; timeoutFromMinutes = 2 gives
        // 00:02:00. HttpClient rejects a zero or negative timeout, and this delegate runs when a
        // client is created, so that error appears on resolution.
        services.AddRestEaseClient<ITemplatesClient>(serviceUri).ConfigureHttpClient(x => x.Timeout = TimeSpan.FromMinutes(timeoutFromMinutes));
        services.AddRestEaseClient<IFulfillmentsClient>(serviceUri).ConfigureHttpClient(x => x.Timeout = TimeSpan.FromMinutes(timeoutFromMinutes));
        services.AddRestEaseClient<IPhotosClient>(serviceUri).ConfigureHttpClient(x => x.Timeout = TimeSpan.FromMinutes(timeoutFromMinutes));
        services.AddRestEaseClient<IPostsClient>(serviceUri).ConfigureHttpClient(x => x.Timeout = TimeSpan.FromMinutes(timeoutFromMinutes));
        services.AddRestEaseClient<IEventsClient>(serviceUri).ConfigureHttpClient(x => x.Timeout = TimeSpan.FromMinutes(timeoutFromMinutes));
        services.AddRestEaseClient<IMetricsClient>(serviceUri).ConfigureHttpClient(x => x.Timeout = TimeSpan.FromMinutes(timeoutFromMinutes));
        services.AddRestEaseClient<IWatermarksClient>(serviceUri).ConfigureHttpClient(x => x.Timeout = TimeSpan.FromMinutes(timeoutFromMinutes));

        // SignalR client calls.
        services.AddSingleton(_ => new MessagingClient(new Uri(serviceUri, "hubs/messages").ToString(), new DefaultReconnectPolicy()));
        // The hub address follows URI resolution: a base path ending in "api/" gives
        // ".../api/hubs/messages", while without the trailing slash "api" is replaced. The
        // unqualified names here resolve to the V3_0 types.
        services.AddSingleton<IHotFolderPrintWeb, HotFolderPrintWeb>();
        return services;
    }
}
