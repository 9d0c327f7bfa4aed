/*
 * Resource-center page showing the running application's version and, once an update is announced,
 * a button to install it. OnInitialized subscribes to the update service's observable. Each
 * notification stores the announced version and re-renders, which replaces the no-update label
 * with the button. Clicking the button asks for confirmation in a ConfirmationDialog and starts
 * the update only when the dialog returns a result that is not canceled. Dispose ends the
 * subscription, so notifications stop reaching the page after it is removed.
 */
using HotFolderPrint.Application.Update;
using HotFolderPrint.Maui.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace HotFolderPrint.Maui.ResourceCenter.Update;
    
[Route("/resources/update")]
[Layout(typeof(ResourceCenterLayout))]
public class UpdatePage : ComponentBase, IDisposable
{
    private const string DownloadIcon = "<g><rect fill=\"none\" height=\"24\" width=\"24\"/></g><g><path d=\"M5,20h14v-2H5V20z M19,9h-4V3H9v6H5l7,7L19,9z\"/></g>";

    [Inject] private IDialogService _dialog { get; set; }
    [Inject] private IUpdateService _updateService { get; set; }
    [Inject] private IStringLocalizer<Resources.Localization.Localizations> _l { get; set; }
    
    /// <summary>
    /// Read from the entry assembly's name each time the page renders.
    /// </summary>
    private static Version CurrentVersion => System.Reflection.Assembly.GetEntryAssembly().GetName().Version;
    private IDisposable subscription;
    /// <summary>
    /// Empty means no update is known. Any non-empty value shows the update button and is passed
    /// into both the button text and the confirmation message.
    /// </summary>
    private string newVersion = string.Empty;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "flex flex-column h-full justify-content-start align-items-start p-3 gap-2");

        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "Class", "d-flex flex-row gap-2 align-items-center");
        builder.OpenElement(4, "label");
        builder.AddContent(5, _l["CurrentVersion"].Value);
        builder.CloseElement();
        builder.OpenElement(7, "label");
        builder.AddAttribute(8, "class", "font-semibold");
        builder.AddContent(9, CurrentVersion);
        builder.CloseElement();
        builder.CloseElement();

        if (!string.IsNullOrEmpty(newVersion))
        {
            builder.OpenComponent<MudButton>(10);
            builder.AddComponentParameter(11, nameof(MudButton.Variant), Variant.Text);
            builder.AddComponentParameter(12, nameof(MudButton.StartIcon), DownloadIcon);
            builder.AddComponentParameter(13, nameof(MudButton.Color), MudBlazor.Color.Primary);
            builder.AddComponentParameter(14, nameof(MudButton.OnClick), EventCallback.Factory.Create<MouseEventArgs>(this, Update));
            builder.AddAttribute(15, nameof(MudButton.ChildContent), (RenderFragment)(content =>
            {
                // The indexer with an argument formats the localized UpdateVersion text with
                // newVersion, so a notification carrying "2.1.0" puts that value into the label.
                content.AddContent(16, _l["UpdateVersion", newVersion].Value);
            }));
            builder.CloseComponent();
        }
        else
        {
            builder.OpenElement(17, "label");
            builder.AddContent(18, _l["NoUpdateAvailable"].Value);
            builder.CloseElement();
        }

        builder.CloseElement();
    }

    protected override void OnInitialized()
    {
        // InvokeAsync moves the work onto the renderer's dispatcher, because the observable may
        // publish from another thread and StateHasChanged has to run on the dispatcher.
        subscription = _updateService.UpdateObservable().Subscribe(update => InvokeAsync(() =>
        {
            newVersion = update.Version;
            StateHasChanged();
        }));
    }

    private async Task Update()
    { 
        var parameters = new DialogParameters<ConfirmationDialog>();
        parameters.Add(nameof(ConfirmationDialog.ConfirmText), _l["ConfirmUpdate", newVersion].ToString());
        
        var dialog = await _dialog.ShowAsync<ConfirmationDialog>(_l["Confirmation"].ToString(), parameters, new DialogOptions{NoHeader = false});
        var result = await dialog.Result;

        // A null result and a canceled dialog both leave the application untouched.
        if (result != null && !result.Canceled)
        {
            await _updateService.UpdateApplicationAsync();
        }
    }

    public void Dispose()
    {
        // Null-conditional so Dispose does nothing if the subscription was never assigned.
        subscription?.Dispose();
    }
}
