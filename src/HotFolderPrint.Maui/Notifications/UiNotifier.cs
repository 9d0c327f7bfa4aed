/*
 * Turns message keys into localized text and raises the matching event for subscribers such as the
 * snackbar component. Each method looks the key up in the localizer, formats the text with args
 * when given, and invokes its event synchronously on the caller's thread.
 */
using HotFolderPrint.Application;
using HotFolderPrint.Maui.Resources.Localization;
using Microsoft.Extensions.Localization;

namespace HotFolderPrint.Maui.Notifications;

internal sealed class UiNotifier : IUiNotifier {
    private readonly IStringLocalizer<Localizations> _l;

    public event Action<string>? OnNotification;
    public event Action<string>? OnSuccessNotification;
    public event Action<string>? OnErrorNotification;
    public event Action<string>? OnWarningNotification;

    public UiNotifier(IStringLocalizer<Localizations> l) => _l = l;

    /// <summary>
    /// With no subscribers the null-conditional invoke does nothing, so messages raised before any
    /// component attaches are dropped rather than queued.
    /// </summary>
    public void Notify(string messageKey)
        => OnNotification?.Invoke(_l[messageKey]);

    public void Notify(string messageKey, params string[] args)
        => OnNotification?.Invoke(_l[messageKey, args]);

    public void NotifySuccess(string messageKey, params string[] args)
        => OnSuccessNotification?.Invoke(_l[messageKey, args]);

    public void NotifyError(string messageKey, params string[] args)
        => OnErrorNotification?.Invoke(_l[messageKey, args]);

    public void NotifyWarning(string messageKey, params string[] args)
        => OnWarningNotification?.Invoke(_l[messageKey, args]);
}
