namespace HotFolderPrint.Maui.Initialization;

// What the start-up tasks came to, for the layout to show.
public sealed class InitializationService
{
    public string? Error { get; private set; }

    public bool Complete { get; private set; }

    public void InitializationErrorOccurred(string error) => Error = error;

    public void StartupTasksComplete() => Complete = true;
}
