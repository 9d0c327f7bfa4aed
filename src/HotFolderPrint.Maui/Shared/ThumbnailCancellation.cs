/*
 * Cancel raises the static CancelAll event to all subscribers, if any.
 */
namespace HotFolderPrint.Maui.Shared;

public static class ThumbnailCancellation
{
    public static event Action? CancelAll;
    public static void Cancel() { CancelAll?.Invoke(); }
}
