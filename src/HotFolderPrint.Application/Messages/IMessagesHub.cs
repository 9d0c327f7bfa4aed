/*
 * Message hub contract with async initialization and shutdown.
 */
namespace HotFolderPrint.Application.Messages;

public interface IMessagesHub
{
    Task InitializeAsync();
    Task ShutdownAsync();
}
