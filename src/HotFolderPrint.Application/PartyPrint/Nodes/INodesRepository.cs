/*
 * Remote node calls: register this node by identifier, check whether party print is running, and
 * report the connected devices for a node.
 */
using HotFolderPrint.Web.Common.Models;
using HotFolderPrint.Web.Common.ReadModels;

namespace HotFolderPrint.Application.PartyPrint.Nodes;

public interface INodesRepository
{
    Task<NodeReadModel> AutoRegisterAsync(string identifier);
    Task<bool> IsPartyPrintRunning();
    Task<List<DeviceReadModel>> DeviceConnectAsync(Guid nodeId, List<Device> devices);
}
