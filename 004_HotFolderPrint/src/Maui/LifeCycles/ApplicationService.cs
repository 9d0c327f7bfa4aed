using HotFolderPrint.Application.LifeCycles;

using Microsoft.Maui.Controls;

namespace HotFolderPrint.Maui.LifeCycles;

internal class ApplicationService : IApplicationService {
    public void CloseApplication() {
        Microsoft.Maui.Controls.Application.Current?.Quit();
    }
}
