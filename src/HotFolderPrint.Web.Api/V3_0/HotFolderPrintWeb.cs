using HotFolderPrint.Web.Api.V3_0.Clients;

namespace HotFolderPrint.Web.Api.V3_0;

/// <summary>
/// Represents a client for invoking Web API endpoints.
/// </summary>
public sealed class HotFolderPrintWeb : IHotFolderPrintWeb
{
    /// <summary>
    /// Each wrapper is built from an existing instance, so its value counts as created from the
    /// start. Nothing is deferred and no factory runs on first read.
    /// </summary>
    private readonly Lazy<INodesClient> _nodes;
    private readonly Lazy<ITemplatesClient> _templates;
    private readonly Lazy<IFulfillmentsClient> _fulfillments;
    private readonly Lazy<IPhotosClient> _photos;
    private readonly Lazy<IPostsClient> _posts;
    private readonly Lazy<IEventsClient> _events;
    private readonly Lazy<IMetricsClient> _metrics;
    private readonly Lazy<IWatermarksClient> _watermarks;
    private readonly Lazy<MessagingClient> _messages;

    /// <summary>
    /// The Web API client for performing node operations.
    /// </summary>
    public INodesClient Nodes => _nodes.Value ?? throw new ArgumentNullException(nameof(Nodes));

    /// <summary>
    /// The Web API client for performing template operations.
    /// </summary>
    public ITemplatesClient Templates => _templates.Value ?? throw new ArgumentNullException(nameof(Templates));

    /// <summary>
    /// The Web API client for performing fulfillment operations.
    /// </summary>
    public IFulfillmentsClient Fulfillments => _fulfillments.Value ?? throw new ArgumentNullException(nameof(Fulfillments));

    /// <summary>
    /// The Web API client for performing photo operations.
    /// </summary>
    public IPhotosClient Photos => _photos.Value ?? throw new ArgumentNullException(nameof(Photos));

    /// <summary>
    /// The Web API client for performing post operations.
    /// </summary>
    public IPostsClient Posts => _posts.Value ?? throw new ArgumentNullException(nameof(Posts));

    /// <summary>
    /// The Web API client for performing event operations.
    /// </summary>
    /// <remarks>Added in 3.5.7.0.</remarks>
    public IEventsClient Events => _events.Value ?? throw new ArgumentNullException(nameof(Events));

    /// <summary>
    /// The Web API client for performing metric operations.
    /// </summary>
    /// <remarks>Added in 3.5.35.0.</remarks>
    public IMetricsClient Metrics => _metrics.Value ?? throw new ArgumentNullException(nameof(Metrics));

    /// <summary>
    /// The Web API client for performing watermark operations.
    /// </summary>
    /// <remarks>Added in 3.6.21.1.</remarks>
    public IWatermarksClient Watermarks => _watermarks.Value ?? throw new ArgumentNullException(nameof(Watermarks));

    /// <summary>
    /// The SignalR client for performing messages operations.
    /// </summary>
    public MessagingClient Messages => _messages.Value ?? throw new ArgumentNullException(nameof(MessagingClient));

    /// <summary>
    /// No argument is checked here. A null is stored and only surfaces as an ArgumentNullException
    /// when the matching property is read. The facade is registered as a singleton, so these
    /// instances are kept for the container's lifetime.
    /// </summary>
    public HotFolderPrintWeb(
        INodesClient nodes,
        ITemplatesClient templates,
        IFulfillmentsClient fulfillments,
        IPhotosClient photos,
        IPostsClient posts,
        IEventsClient events,
        IMetricsClient metrics,
        IWatermarksClient watermarks,
        MessagingClient client)
    {
        // Every read of a property returns the same object passed in here; a new client is never
        // made later.
        _nodes = new Lazy<INodesClient>(nodes);
        _templates = new Lazy<ITemplatesClient>(templates);
        _fulfillments = new Lazy<IFulfillmentsClient>(fulfillments);
        _photos = new Lazy<IPhotosClient>(photos);
        _posts = new Lazy<IPostsClient>(posts);
        _events = new Lazy<IEventsClient>(events);
        _metrics = new Lazy<IMetricsClient>(metrics);
        _watermarks = new Lazy<IWatermarksClient>(watermarks);
        _messages = new Lazy<MessagingClient>(client);
    }
}
