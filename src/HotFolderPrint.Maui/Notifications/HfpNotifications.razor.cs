/*
 * Blazor component that shows the notifier's messages as snackbar toasts. When initialized it
 * subscribes one handler to each notifier event, each handler mapping to a snackbar severity, and
 * it detaches all four handlers when disposed.
 */
using HotFolderPrint.Application;

using Microsoft.AspNetCore.Components;

using MudBlazor;

namespace HotFolderPrint.Maui.Notifications;

public class HfpNotifications : ComponentBase, IDisposable {
    [Inject] private ISnackbar _snackbar { get; set; } = default!;
    [Inject] private IUiNotifier _notifier { get; set; } = default!;

    protected override void OnInitialized() {
        _notifier.OnNotification += OnNotification;
        _notifier.OnSuccessNotification += OnSuccessNotification;
        _notifier.OnErrorNotification += OnErrorNotification;
        _notifier.OnWarningNotification += OnWarningNotification;
    }

    private void OnNotification(string message) => _snackbar.Add(message, Severity.Normal);
    private void OnSuccessNotification(string message) => _snackbar.Add(message, Severity.Success);
    private void OnErrorNotification(string message) => _snackbar.Add(message, Severity.Error);
    private void OnWarningNotification(string message) => _snackbar.Add(message, Severity.Warning);

    /// <summary>
    /// The notifier holds references to these handlers. Without removing them, it would keep this
    /// component reachable and keep calling its snackbar after disposal.
    /// </summary>
    public void Dispose() {
        _notifier.OnNotification -= OnNotification;
        _notifier.OnSuccessNotification -= OnSuccessNotification;
        _notifier.OnErrorNotification -= OnErrorNotification;
        _notifier.OnWarningNotification -= OnWarningNotification;
    }
}
