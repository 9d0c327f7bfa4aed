/*
 * Contract for closing the running application.
 */
namespace HotFolderPrint.Application.LifeCycles;

public interface IApplicationService
{
    void CloseApplication();
}
