/*
 * RestEase contract for nodes under API version 1.0: register a node, fetch one by Guid, and post
 * a node's device list, getting device read models back.
 */
using HotFolderPrint.Web.Common.Models;
using HotFolderPrint.Web.Common.ReadModels;

using RestEase;

namespace HotFolderPrint.Web.Api.Clients
{
    public interface INodesClient
    {
        [Post("nodes/register")]
        [Header("Api-Version", "1.0")]
        Task<NodeReadModel> AutoRegisterAsync([Body] Node node);

        [Get("nodes/{nodeId}")]
        [Header("Api-Version", "1.0")]
        Task<NodeReadModel> FetchSingleAsync([Path] Guid nodeId);

        [Post("nodes/{nodeId}/devices")]
        [Header("Api-Version", "1.0")]
        Task<List<DeviceReadModel>> DeviceConnectAsync([Path] Guid nodeId, [Body] List<Device> devices);
    }
}
