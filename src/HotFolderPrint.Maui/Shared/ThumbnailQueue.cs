/*
 * Shares one single-slot semaphore across the app, so callers that acquire it run one at a time.
 */
namespace HotFolderPrint.Maui.Shared;

public static class ThumbnailQueue
{
    public static readonly SemaphoreSlim Semaphore = new(1, 1);
}
