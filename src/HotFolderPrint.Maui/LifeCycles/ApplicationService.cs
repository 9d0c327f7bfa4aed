/*
 * Lets application code request a shutdown by forwarding CloseApplication to the host lifetime's
 * StopApplication.
 */
using HotFolderPrint.Application.LifeCycles;

using Microsoft.Extensions.Hosting;

namespace HotFolderPrint.Maui.LifeCycles;

internal class ApplicationService(IHostApplicationLifetime lifetime) : IApplicationService {
    public void CloseApplication() {
        lifetime.StopApplication();
    }
}
