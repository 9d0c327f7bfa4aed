/*
 * A unit of async work run when the application shuts down.
 */
namespace HotFolderPrint.Application.LifeCycles;

public interface ITeardownTask
{
    Task RunAsync();
}
