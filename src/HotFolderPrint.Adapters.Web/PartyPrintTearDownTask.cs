/*
 * Shuts down the messages hub through its ShutdownAsync call when the application runs its
 * teardown tasks.
 */
using HotFolderPrint.Application.LifeCycles;
using HotFolderPrint.Application.Messages;

namespace HotFolderPrint.Adapters.Web;

internal sealed class PartyPrintTearDownTask : ITeardownTask
{
    private readonly IMessagesHub _hub;

    public PartyPrintTearDownTask(IMessagesHub hub)
    {
        _hub = hub;
    }
    
    public async Task RunAsync()
    {
        await _hub.ShutdownAsync();
    }
}
