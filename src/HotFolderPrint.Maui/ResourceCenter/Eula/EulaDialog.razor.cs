/*
 * Dialog body that asks the user to accept the license agreement. It shows a localized title,
 * embeds the Eula page and offers a single confirm button, then appends a style block for
 * full-screen dialogs. On initialization it loads the application settings and closes at once with
 * an Ok result if acceptance was already recorded. Otherwise the button records acceptance, saves
 * the settings and closes with Ok. It relies on the cascaded dialog instance, so it has to be
 * opened as a MudBlazor dialog.
 */
using HotFolderPrint.Application.Settings;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace HotFolderPrint.Maui.ResourceCenter.Eula;

public class EulaDialog : ComponentBase
{
    /// <summary>
    /// SVG path markup passed to the button's StartIcon and rendered as a check mark.
    /// </summary>
    private const string CheckIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M9 16.17L4.83 12l-1.42 1.41L9 19 21 7l-1.41-1.41z\"/>";

    /// <summary>
    /// Markup that forces vertical scrolling on the .mud-dialog-fullscreen element.
    /// </summary>
    private const string FullScreenScrollStyle = "<style>    \n    /* \n        Full-Screen Mud-Dialog scroll fix:\n        https://github.com/MudBlazor/MudBlazor/issues/6852\n    */\n    .mud-dialog-fullscreen {\n        overflow-y: scroll\n    }\n</style>";

    /// <summary>
    /// Filled in OnInitializedAsync and reused by Submit, so Submit relies on initialization having
    /// finished.
    /// </summary>
    private ApplicationSettings _settings;
    [Inject] private IStringLocalizer<Resources.Localization.Localizations> l { get; set; }
    [Inject] private IApplicationSettingsRepository _applicationSettings { get; set; }

    [CascadingParameter] private IMudDialogInstance MudDialog { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudDialog>(0);
        // Each call site uses a fixed literal sequence number that Blazor uses when diffing. Gaps
        // such as 9, 21 and 30 are allowed as long as the numbers stay stable.
        builder.AddAttribute(1, nameof(MudBlazor.MudDialog.DialogContent), (RenderFragment)(content =>
        {
            content.OpenComponent<MudStack>(2);
            content.AddAttribute(3, nameof(MudStack.ChildContent), (RenderFragment)(stack =>
            {
                stack.OpenComponent<MudText>(4);
                stack.AddComponentParameter(5, nameof(MudText.Typo), Typo.h6);
                stack.AddComponentParameter(6, nameof(MudText.Align), Align.Center);
                stack.AddAttribute(7, nameof(MudText.ChildContent), (RenderFragment)(text =>
                {
                    text.AddContent(8, l["AcceptEulaTitle"].Value);
                }));
                stack.CloseComponent();

                stack.OpenComponent<MudContainer>(10);
                stack.AddAttribute(11, nameof(MudContainer.ChildContent), (RenderFragment)(container =>
                {
                    container.OpenComponent<Eula>(12);
                    container.CloseComponent();
                }));
                stack.CloseComponent();
            }));
            content.CloseComponent();
        }));
        builder.AddAttribute(13, nameof(MudBlazor.MudDialog.DialogActions), (RenderFragment)(actions =>
        {
            actions.OpenComponent<MudContainer>(14);
            actions.AddComponentParameter(15, nameof(MudContainer.MaxWidth), MaxWidth.False);
            actions.AddAttribute(16, nameof(MudContainer.ChildContent), (RenderFragment)(container =>
            {
                container.OpenComponent<MudStack>(17);
                container.AddComponentParameter(18, nameof(MudStack.Row), true);
                container.AddAttribute(19, nameof(MudStack.ChildContent), (RenderFragment)(row =>
                {
                    row.OpenComponent<MudSpacer>(20);
                    row.CloseComponent();

                    row.OpenComponent<MudButton>(22);
                    row.AddComponentParameter(23, nameof(MudButton.Color), MudBlazor.Color.Primary);
                    row.AddComponentParameter(24, nameof(MudButton.Variant), Variant.Filled);
                    row.AddComponentParameter(25, nameof(MudButton.Size), MudBlazor.Size.Large);
                    row.AddComponentParameter(26, nameof(MudButton.StartIcon), CheckIcon);
                    row.AddComponentParameter(27, nameof(MudButton.OnClick), EventCallback.Factory.Create<MouseEventArgs>(this, Submit));
                    row.AddAttribute(28, nameof(MudButton.ChildContent), (RenderFragment)(button =>
                    {
                        button.AddContent(29, l["AcceptEulaConfirm"].Value);
                    }));
                    row.CloseComponent();
                }));
                container.CloseComponent();
            }));
            actions.CloseComponent();
        }));
        builder.CloseComponent();

        builder.AddMarkupContent(31, FullScreenScrollStyle);
    }

    protected override async Task OnInitializedAsync()
    {
        _settings = await _applicationSettings.GetAsync();

        // Closing with the same Ok(true) as a fresh acceptance means a caller awaiting the dialog
        // result can treat both cases alike.
        if (_settings.AcceptedEula)
        {
            MudDialog.Close(DialogResult.Ok(true));
        }
    }

    private async Task Submit()
    {
        // Settings are saved and awaited before the dialog closes, so code acting on the Ok result
        // sees the persisted acceptance.
        _settings.AcceptEula();
        await _applicationSettings.UpdateAsync(_settings);
        
        MudDialog.Close(DialogResult.Ok(true));
    }

    private void Cancel()
    {
        MudDialog.Cancel();
    }
}
