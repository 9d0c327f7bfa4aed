using HotFolderPrint.Adapters.Web.Events;
using HotFolderPrint.Adapters.Web.Fulfillments;
using HotFolderPrint.Adapters.Web.Messages;
using HotFolderPrint.Adapters.Web.Metrics;
using HotFolderPrint.Adapters.Web.Nodes;
using HotFolderPrint.Adapters.Web.Photos;
using HotFolderPrint.Adapters.Web.Posts;
using HotFolderPrint.Adapters.Web.Templates;
using HotFolderPrint.Application.LifeCycles;
using HotFolderPrint.Application.Messages;
using HotFolderPrint.Application.Metrics;
using HotFolderPrint.Application.PartyPrint.Events;
using HotFolderPrint.Application.PartyPrint.Fulfillments;
using HotFolderPrint.Application.PartyPrint.Nodes;
using HotFolderPrint.Application.PartyPrint.Photos;
using HotFolderPrint.Application.PartyPrint.Posts;
using HotFolderPrint.Application.PartyPrint.Templates;
using Microsoft.Extensions.DependencyInjection;

namespace HotFolderPrint.Adapters.Web.DependencyInjection;

public static class ServiceCollectionExtensions
{
    /// <summary>
    /// Registers the party-print adapter; needs AddHotFolderPrintWeb with the same server <paramref name="serviceUri"/>.
    /// </summary>
    public static IServiceCollection AddWebAdapter(this IServiceCollection services, Uri serviceUri)
    {
        // The handlers here, unless AddApplication's scan of the loaded assemblies took them already.
        if (services.All(x => x.ImplementationType?.Assembly != typeof(ServiceCollectionExtensions).Assembly))
        {
            services.AddMediatR(config => config.RegisterServicesFromAssembly(typeof(ServiceCollectionExtensions).Assembly));
        }

        services.AddHttpClient<IHttpClientRepository, HttpClientRepository>(x => x.BaseAddress = serviceUri);
        services.AddTransient<ITemplatesRepository, TemplatesRepository>();
        services.AddTransient<INodesRepository, NodesRepository>();
        services.AddTransient<IEventsRepository, EventsRepository>();
        services.AddTransient<IFulfillmentsRepository, FulfillmentsRepository>();
        services.AddTransient<IPostsRepository, PostsRepository>();
        services.AddTransient<IDownloadPhotoRepository, DownloadPhotoRepository>();
        services.AddTransient<IUploadPhotoRepository, UploadPhotoRepository>();
        services.AddTransient<IMetricsWebRepository, MetricsWebRepository>();

        services.AddSingleton<PhotoQueueService>();
        services.AddSingleton<IPhotoQueueService>(sp => sp.GetRequiredService<PhotoQueueService>());
        services.AddHostedService(sp => sp.GetRequiredService<PhotoQueueService>());

        services.AddSingleton<IMessagesHub, MessagesHub>();
        services.AddTransient<ITeardownTask, PartyPrintTearDownTask>();

        return services;
    }
}
