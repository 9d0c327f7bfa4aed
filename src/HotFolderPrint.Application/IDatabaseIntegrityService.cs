/*
 * Contract for ensuring database integrity with one async call.
 */
namespace HotFolderPrint.Application;

public interface IDatabaseIntegrityService
{
    Task EnsureIntegrityAsync();
}
