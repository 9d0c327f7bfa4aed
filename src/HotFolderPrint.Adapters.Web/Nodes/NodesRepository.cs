using System.Reflection;
using IXVONO.Pi.DeviceInfo;
using HotFolderPrint.Application.PartyPrint.Nodes;
using HotFolderPrint.Web.Api.V3_0;
using HotFolderPrint.Web.Common.Models;
using HotFolderPrint.Web.Common.ReadModels;

namespace HotFolderPrint.Adapters.Web.Nodes;

internal class NodesRepository : INodesRepository
{
    private readonly IHotFolderPrintWeb _hotFolderPrintWeb;
    private readonly IDeviceInfoService _deviceInfoService;

    public NodesRepository(IHotFolderPrintWeb hotFolderPrintWeb, IDeviceInfoService deviceInfoService)
    {
        _hotFolderPrintWeb = hotFolderPrintWeb;
        _deviceInfoService = deviceInfoService;
    }

    public async Task<NodeReadModel> AutoRegisterAsync(string identifier)
    {
        var node = new Node(
            identifier,
            _deviceInfoService.DeviceName,
            _deviceInfoService.SerialNumber,
            _deviceInfoService.Model,
            _deviceInfoService.OperatingSystemVersion,
            Assembly.GetEntryAssembly()?.GetName().Version?.ToString(),
            _hotFolderPrintWeb.Messages.GetConnectionId());

        return await _hotFolderPrintWeb.Nodes.AutoRegisterAsync(node);
    }

    public Task<bool> IsPartyPrintRunning()
    {
        return Task.FromResult(!string.IsNullOrEmpty(_hotFolderPrintWeb.Messages.GetConnectionId()));
    }

    public async Task<List<DeviceReadModel>> DeviceConnectAsync(Guid nodeId, List<Device> devices)
    {
        return await _hotFolderPrintWeb.Nodes.DeviceConnectAsync(nodeId, devices);
    }
}
