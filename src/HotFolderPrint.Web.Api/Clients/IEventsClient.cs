/*
 * RestEase contract that lists the events for a node id, sending API version 1.0 in a header.
 */
using HotFolderPrint.Web.Common.ReadModels;

using RestEase;

namespace HotFolderPrint.Web.Api.Clients
{
    public interface IEventsClient
    {
        [Get("events")]
        [Header("Api-Version", "1.0")]
        Task<List<EventReadModel>> ListAsync([Query] string nodeId);
    }
}
