/*
 * RestEase contract that lists the events for a node id, sending API version 3.0 in a header.
 */
using HotFolderPrint.Web.Common.ReadModels;

using RestEase;

namespace HotFolderPrint.Web.Api.V3_0.Clients
{
    public interface IEventsClient
    {
        [Get("events")]
        [Header("Api-Version", "3.0")]
        Task<List<EventReadModel>> ListAsync([Query] string nodeId);
    }
}
