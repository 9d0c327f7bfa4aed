/*
 * Shows a clickable, drop-enabled panel that turns an image file into a portrait preview and
 * reports the chosen path to the parent through FilePathChanged. A file can come from the picker
 * (SelectImage), from a drop on the shared bus (OnFilesDropped) or from SwapFilePath with a
 * non-empty path, and each of these passes through AddFile. AddFile calls LoadImage to crop,
 * rotate and resize the image into PreviewImage. The loading flag is shared state that turns away
 * a second file while one is being added. Changes to TargetSize or RotateRequest re-run LoadImage
 * on the current file, and the drop subscription lasts from the first render until Dispose.
 */
namespace HotFolderPrint.Maui.Shared;

using IXVONO.Images;

using HotFolderPrint.Application;
using HotFolderPrint.Application.Common;
using HotFolderPrint.Application.FileSystem;
using HotFolderPrint.Application.Images;
using HotFolderPrint.Maui.FilePicker;
using HotFolderPrint.Maui.Resources.Localization;
using HotFolderPrint.Maui.Services;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;

using MudBlazor;
using MudBlazor.Utilities;

/// <summary>
/// A dropped or selected file is immediately cropped, previewed and selected.
/// </summary>
public class PortraitImageSelectionInput : ComponentBase, IDisposable
{
    /// <summary>
    /// Raised with the new path after a successful load, or with an empty string when SwapFilePath
    /// clears the panel; it is not raised when a load fails.
    /// </summary>
    [Parameter, EditorRequired] public required EventCallback<string> FilePathChanged { get; set; }
    /// <summary>
    /// Passed to CropImageAsync, so changing it re-crops the current file.
    /// </summary>
    [Parameter, EditorRequired] public required string TargetSize { get; set; }
    [Parameter] public RenderFragment? CreaseContent { get; set; }
    /// <summary>
    /// Only whether RotateRequest / 180, using integer division, is odd matters; see
    /// OnParametersSetAsync.
    /// </summary>
    [Parameter] public int RotateRequest { get; set; }
    /// <summary>
    /// Indexes both DropHostIds and BoundingRects, so it must be a valid index into each.
    /// </summary>
    [Parameter] public int DropZoneIndex { get; set; }
    /// <summary>
    /// Picks the quarter turn for landscape sources: 90 degrees when true, 270 when false.
    /// </summary>
    [Parameter] public bool Flip90 { get; set; } = true;
    [Inject] private DroppableZones _droppableZones { get; set; } = default!;
    [Inject] private JSInterop _jsInterop { get; set; } = default!;
    [Inject] private IDroppedFilesBus _droppedFilesBus { get; set; } = default!;
    [Inject] private IFileSystemRepository _fileSystem { get; set; } = default!;
    [Inject] private IHfpFilePickerService _files { get; set; } = default!;
    [Inject] private IUiNotifier _notifier { get; set; } = default!;
    [Inject] private FilePickerOption _filePickerOption { get; set; } = default!;
    [Inject] private IImageService imageService { get; set; } = default!;
    [Inject] private IStringLocalizer<Localizations> l { get; set; } = default!;
    /// <summary>
    /// Empty means no image, which switches the render to the placeholder and adds rounded corners
    /// to the container.
    /// </summary>
    public string PreviewImage { get; set; } = string.Empty;

    /// <summary>
    /// Path behind the current preview; it is put back to its old value when a new file fails to
    /// load.
    /// </summary>
    private string? filePath;
    /// <summary>
    /// Last path that was added successfully; it is deleted from the file system once a later file
    /// replaces it.
    /// </summary>
    private string _currentPath = string.Empty;
    /// <summary>
    /// Starts null, so the first parameter pass always counts as a size change.
    /// </summary>
    private string? previousTargetSize;
    private bool loading;
    private int previousRotateRequest;
    private bool rotate;

    public string ImageContainerClass => new CssBuilder("h-full w-full")
        .AddClass("border-round-3xl", PreviewImage == string.Empty)
        .Build();

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudPaper>(0);
        builder.AddComponentParameter(1, "id", _droppableZones.DropHostIds[DropZoneIndex]);
        builder.AddComponentParameter(2, "Class", ImageContainerClass);
        builder.AddComponentParameter(3, "Elevation", 1);
        builder.AddComponentParameter(4, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, SelectImage));
        builder.AddAttribute(5, "ChildContent", (RenderFragment)(content =>
        {
            content.OpenElement(6, "div");
            content.AddAttribute(7, "class", "relative h-full w-full flex flex-column justify-content-center");
            // The placeholder and preview branches use separate sequence numbers, so the diff
            // treats them as different content.
            if (string.IsNullOrEmpty(PreviewImage))
            {
                content.OpenElement(8, "div");
                content.AddAttribute(9, "class", "h-full w-full flex flex-column justify-content-center align-items-center p-3 border-round-3xl border-2 border-dashed");
                content.AddAttribute(10, "Style", "color: gray");
                content.AddMarkupContent(11, "<img src=\"/image/SelectImage.png\" asp-append-version=\"true\" style=\"object-fit: contain;\" draggable=\"false\">");
                content.OpenElement(12, "label");
                content.AddAttribute(13, "class", "text-lg mt-3 text-center");
                content.AddAttribute(14, "style", "color: var(--mud-palette-primary)");
                content.AddContent(15, l["SelectImage"].Value);
                content.CloseElement();
                content.CloseElement();
            }
            else
            {
                content.OpenElement(16, "div");
                content.AddAttribute(17, "class", "h-full w-full");
                // PreviewImage goes into the CSS url() unchanged, so this relies on the string
                // LoadImage produces.
                content.AddAttribute(18, "style", "background-image: url(" + PreviewImage + "); background-size: contain; background-repeat: no-repeat; background-position: center center");
                content.CloseElement();
            }

            // Rendered after the image inside the relative container, so it is drawn on top of the
            // preview.
            content.AddContent(19, CreaseContent);
            content.CloseElement();
        }));
        builder.CloseComponent();
    }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender)
        {
            // Waits for the first render, when the MudPaper carrying DropHostIds[DropZoneIndex] is
            // in the page, before the drop zones are updated.
            _droppedFilesBus.FilesDropped += OnFilesDropped;
            await _droppableZones.UpdateDropZones(_jsInterop);
        }

        await base.OnAfterRenderAsync(firstRender);
    }

    public void Dispose()
    {
        _droppedFilesBus.FilesDropped -= OnFilesDropped;
        _droppableZones.ClearRects();
    }

    protected override async Task OnParametersSetAsync()
    {
        await base.OnParametersSetAsync();

        // On the first pass this branch runs, but LoadImage returns false at once because no file
        // is set yet.
        if (previousTargetSize != TargetSize)
        {
            previousTargetSize = TargetSize;
            await LoadImage();
        }

        if (previousRotateRequest != RotateRequest)
        {
            previousRotateRequest = RotateRequest;
            // With integer division, 180 or 270 gives 1, which is odd, so the preview is turned
            // upside down; 0, 90 and 360 give 0, 0 and 2, so it is not.
            rotate = (previousRotateRequest / 180) % 2 != 0;
            // If both the size and the rotation changed in one pass, the image is loaded twice.
            await LoadImage();
        }
    }

    /// <summary>
    /// Swaps the preview image (and file path) with one from another instance.
    /// Using the file path to load the image into the preview.
    /// </summary>
    public async Task SwapFilePath(string swappedFilePath)
    {
        if (string.IsNullOrEmpty(swappedFilePath))
        {
            filePath = string.Empty;
            PreviewImage = string.Empty;
            await FilePathChanged.InvokeAsync(filePath);
        }
        else
        {
            // Only the first returned path is used, and because it goes through AddFile it is
            // ignored while loading is true.
            var newFilePath = _files.DuplicateFiles([swappedFilePath]);
            await AddFile(newFilePath.FirstOrDefault());
        }

        await InvokeAsync(StateHasChanged);
    }

    /// <summary>
    /// Every subscribed instance receives each drop; the rectangle test below lets only the panel
    /// under the drop point take the file.
    /// </summary>
    private async void OnFilesDropped(object? sender, IReadOnlyList<DroppedFile> files)
    {
        if (loading)
            return;

        // Only the first file of a multi-file drop is used.
        var droppedFile = files.FirstOrDefault();
        if (droppedFile == null)
            return;

        // Check if the dropped location is over this instance.
        var dropZoneBounds = _droppableZones.BoundingRects[DropZoneIndex];
        var dropLocation = droppedFile.DropLocation;
        if (!dropZoneBounds.Contains(dropLocation))
        {
            return;
        }

        // Handle the dropped file.
        var newFilePath = _files.DuplicateFiles([droppedFile.Path]);

        await AddFile(newFilePath.FirstOrDefault());
    }

private async Task SelectImage()
{
    // Checked before the picker opens, so a click during a load opens no dialog.
    if (loading)
        return;

    var result = await _files.PickFileAsync(
        l["SelectImages"],
        _filePickerOption.GetImageFileOptions());

    await AddFile(result);
}

private async Task AddFile(string? result)
{
    // Guard against re-entry / double add
    if (loading)
        return;

    // Set before any await, so drops and clicks that arrive during the load are turned away.
    loading = true;

    if (result != null)
    {
        var previousFilePath = filePath;
        filePath = result;
        // LoadImage reads filePath, so the new path is assigned first and rolled back on failure,
        // which keeps the old preview and path.
        if (!await LoadImage())
        {
            filePath = previousFilePath;
            loading = false;
            return;
        }

        // The parent hears about the new path before the previous file is deleted; the first file
        // added has nothing to delete because _currentPath starts empty.
        await FilePathChanged.InvokeAsync(filePath);

        if (_currentPath != string.Empty)
        {
            _fileSystem.DeleteFile(_currentPath);
        }

        _currentPath = result;
    }

    loading = false;
}
    /// <summary>
    /// Returns false without changing anything when no file is set or cropping fails, the latter
    /// after a user notice; otherwise it replaces PreviewImage and re-renders.
    /// </summary>
    private async Task<bool> LoadImage()
    {
        if (string.IsNullOrEmpty(filePath))
        {
            return false;
        }

        // Orientation is read from the source file before cropping, not from the cropped result.
        ImageDimensions dimensions = imageService.GetImageDimensions(filePath);
        using IImage? img = await imageService.CropImageAsync(filePath, TargetSize);
        if (img is null)
        {
            _notifier.NotifyError("UploadImageError", Path.GetFileName(filePath));
            return false;
        }

        // Landscape sources get a quarter turn so the preview is portrait.
        if (dimensions.Orientation == ImageOrientation.Landscape)
        {
            if (Flip90)
            {
                img.Rotate(90);
            }
            else
            {
                img.Rotate(270);
            }
        }

        img.Resize(450);

        // The half turn comes after the resize; a 180-degree turn does not change the image's
        // dimensions.
        if (rotate)
        {
            img.Rotate(180);
        }

        PreviewImage = img.ToBase64String(IXVONO.Images.ImageFormat.JPEG);
        // InvokeAsync moves the re-render onto the component's dispatcher, since this can run from
        // the bus event handler.
        await InvokeAsync(StateHasChanged);
        return true;
    }
}
