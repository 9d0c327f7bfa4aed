using HotFolderPrint.Application.LifeCycles;
using HotFolderPrint.Application.Messages;

namespace HotFolderPrint.Adapters.Web;

public sealed class PartyPrintStartupTask : IStartupTask
{
    private readonly IMessagesHub _hub;

    public PartyPrintStartupTask(IMessagesHub hub)
    {
        _hub = hub;
    }

    public async Task RunAsync()
    {
        await _hub.InitializeAsync();
    }
}
