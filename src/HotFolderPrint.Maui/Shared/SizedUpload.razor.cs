/*
 * Shows one required image slot with its orientation and expected pixel size, and lets the user
 * pick a file for it or remove the choice. OpenFilePicker opens the picker and loads the chosen
 * file through IImageFactory to compare its size with Width and Height. Only after that check does
 * it store the file's Uri and name and raise OnFileSelected. Remove clears both and raises
 * OnFileSelected with null. The src field decides which half of the render is shown, and the
 * loading flag stops a second picker from opening while one is open.
 */
using IXVONO.Images;

using HotFolderPrint.Application;
using HotFolderPrint.Application.Common;
using HotFolderPrint.Maui.Resources.Localization;

using LukeMauiFilePicker;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.Devices;

using MudBlazor;

namespace HotFolderPrint.Maui.Shared;

public class SizedUpload : ComponentBase
{
    [Inject] private IFilePickerService _files { get; set; } = default!;
    [Inject] private ILogger<SizedUpload> _logger { get; set; } = default!;
    [Inject] private IStringLocalizer<Localizations> _localizer { get; set; } = default!;
    [Inject] private IUiNotifier _notifier { get; set; } = default!;
    [Inject] private IImageFactory _images { get; set; } = default!;

    /// <summary>
    /// Used both as the heading's localization key and to check the orientation of images whose
    /// size does not match.
    /// </summary>
    [Parameter, EditorRequired] public required ImageOrientation Orientation { get; set; }
    [Parameter, EditorRequired] public required int Height { get; set; }
    [Parameter, EditorRequired] public required int Width { get; set; }
    [Parameter] public EventCallback<Uri?> OnFileSelected { get; set; }
    /// <summary>
    /// Handed unchanged to the picker as the per-platform file types.
    /// </summary>
    [Parameter, EditorRequired] public required Dictionary<DevicePlatform, IEnumerable<string>> FilePickOptions { get; set; }
    /// <summary>
    /// When true, a size mismatch is accepted with a warning as long as the orientation fits; when
    /// false, any mismatch is rejected.
    /// </summary>
    [Parameter, EditorRequired] public required bool AllowDifferentDimensions { get; set; }

    /// <summary>
    /// Null means nothing is chosen; it switches the render between the select button and the
    /// thumbnail with its delete icon.
    /// </summary>
    private Uri? src;
    private string? filename;
    private bool loading;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "flex justify-content-between align-items-center bg-white border-round h-6rem px-3");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "flex flex-column");
        builder.OpenElement(4, "h4");
        builder.AddContent(5, _localizer[Orientation.ToString()].Value);
        builder.CloseElement();
        builder.OpenElement(7, "p");
        builder.AddContent(8, "(");
        builder.AddContent(9, Width);
        builder.AddContent(10, " x ");
        builder.AddContent(11, Height);
        // Width and Height are shown as given, labelled as pixels at 300 DPI; nothing is converted
        // here.
        builder.AddMarkupContent(12, " px @300DPI)");
        builder.CloseElement();
        builder.CloseElement();
        builder.OpenElement(14, "div");
        builder.AddAttribute(15, "class", "flex align-items-center gap-2");
        if (src == null)
        {
            builder.OpenElement(16, "p");
            builder.AddContent(17, _localizer["NoFileSelected"].Value);
            builder.CloseElement();
            builder.OpenComponent<MudButton>(19);
            builder.AddComponentParameter(20, "Variant", MudBlazor.Variant.Filled);
            builder.AddComponentParameter(21, "Color", MudBlazor.Color.Primary);
            builder.AddComponentParameter(22, "StartIcon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M19 13h-6v6h-2v-6H5v-2h6V5h2v6h6v2z\"/>");
            builder.AddComponentParameter(23, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OpenFilePicker));
            builder.AddAttribute(24, "ChildContent", (RenderFragment)(label =>
            {
                label.AddContent(25, _localizer["SelectFile"].Value);
            }));
            builder.CloseComponent();
        }
        else
        {
            builder.OpenElement(26, "p");
            builder.AddContent(27, filename);
            builder.CloseElement();
            builder.OpenComponent<Thumbnail>(29);
            builder.AddComponentParameter(30, "Src", src);
            // The alt text adds .jpg to the file name whatever the file's own extension is.
            builder.AddComponentParameter(31, "Alt", filename + ".jpg");
            builder.CloseComponent();
            builder.OpenComponent<ConfirmationTrashIcon>(33);
            // filename is not null here because it is always set and cleared together with src.
            builder.AddComponentParameter(34, "Message", _localizer["ConfirmRemoveFileSelection", filename!].Value);
            // Remove runs whenever OnConfirmation fires; the bool it carries is not examined.
            builder.AddComponentParameter(35, "OnConfirmation", EventCallback.Factory.Create<bool>(this, Remove));
            builder.CloseComponent();
        }

        builder.CloseElement();
        builder.CloseElement();
    }

    private async Task OpenFilePicker()
    {
        if (loading)
            return;

        // Set before the picker opens; both the early return and the catch path reset it.
        loading = true;

        try
        {
            IPickFile? result = await _files.PickFileAsync(_localizer["SelectImages"], FilePickOptions);

            // A null result or a null file leaves the current selection unchanged.
            if (result != null && result.FileResult != null)
            {
                // The image is opened only to read its size and is disposed at the end of this
                // block.
                using var image = await _images.CreateAsync(result.FileResult.FullPath);
                if (image.Height != Height || image.Width != Width)
                {
                    if (AllowDifferentDimensions)
                    {
                        // A square image passes both tests; for example, Landscape with an image
                        // 1200 wide and 1800 high fails because its width is less than its height.
                        if ((Orientation == ImageOrientation.Landscape && image.Width < image.Height) ||
                            (Orientation == ImageOrientation.Portrait && image.Height < image.Width))
                        {
                            _notifier.NotifyError("InvalidOrientation");
                            loading = false;
                            return;
                        }

                        // The size is wrong but the orientation is acceptable, so the user is
                        // warned and the file is still taken.
                        _notifier.NotifyWarning("InvalidFileError");
                    }
                    else
                    {
                        // Caught below, so a strict mismatch ends in a log entry and the
                        // InvalidFileError notice, with the selection unchanged.
                        throw new Exception($"Border dimensions: '{image.Height}px' by '{image.Width}px' do not match the intended size: '{Height}px' by '{Width}px'");
                    }
                }

                // Built from the local full path; this Uri is what the parent receives.
                src = new Uri(result.FileResult.FullPath);
                filename = result.FileResult.FileName;
                await OnFileSelected.InvokeAsync(src);
            }
        }
        catch (Exception ex)
        {
            _logger.LogError($"OpenFilePicker::{ex}");
            _notifier.NotifyError("InvalidFileError");
        }

        loading = false;
    }

    private async Task Remove()
    {
        // Clears the selection and tells the parent with null.
        src = null;
        filename = null;
        await OnFileSelected.InvokeAsync(null);
    }
}
