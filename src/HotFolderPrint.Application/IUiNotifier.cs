/*
 * Raises user notifications at four levels. Each Notify method pairs with its event and takes a
 * message key plus string arguments.
 */
namespace HotFolderPrint.Application;

public interface IUiNotifier
{
    event Action<string> OnNotification;
    event Action<string> OnSuccessNotification;
    event Action<string> OnErrorNotification;
    event Action<string> OnWarningNotification;
    void Notify(string messageKey, params string[] args);
    void NotifySuccess(string messageKey, params string[] args);
    void NotifyError(string messageKey, params string[] args);
    void NotifyWarning(string messageKey, params string[] args);
}
