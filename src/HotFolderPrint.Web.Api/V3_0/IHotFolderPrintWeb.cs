/*
 * Same grouping as the 1.0 entry point, but each REST client sends version 3.0; the
 * MessagingClient type is shared between both versions.
 */
using HotFolderPrint.Web.Api.V3_0.Clients;

namespace HotFolderPrint.Web.Api.V3_0
{
    public interface IHotFolderPrintWeb
    {
        INodesClient Nodes { get; }
        ITemplatesClient Templates { get; }
        IFulfillmentsClient Fulfillments { get; }
        IPhotosClient Photos { get; }
        IPostsClient Posts { get; }
        IEventsClient Events { get; }
        IMetricsClient Metrics { get; }
        IWatermarksClient Watermarks { get; }
        MessagingClient Messages { get; }
    }
}
