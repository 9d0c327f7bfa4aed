/*
 * A unit of async work run when the application starts.
 */
namespace HotFolderPrint.Application.LifeCycles;

public interface IStartupTask
{
    Task RunAsync();
}
