/*
 * Shows a small thumbnail of a local image, with a spinner while it loads. Loading runs through a
 * shared semaphore, so thumbnails are produced one at a time up to that semaphore's limit. A
 * shared CancelAll event, or disposal, cancels pending work, and a cancelled or failed load leaves
 * an empty box. Clicking a loaded thumbnail toggles an enlarged view.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using MudBlazor.Utilities;
using IXVONO.Images;

namespace HotFolderPrint.Maui.Shared;

public class Thumbnail : ComponentBase, IDisposable
{
    string? thumbnail;
    readonly CancellationTokenSource _cts = new();

    bool expanded;
    bool _cancelled;
    bool _hasLock;

    [Inject] IImageFactory _images { get; set; } = null!;

    [Parameter] public required Uri Src { get; set; }
    [Parameter] public required string Alt { get; set; }
    [Parameter] public int Size { get; set; } = 250;

    /// <summary>
    /// The expanded class, defined in the inline style below, positions the box absolutely and
    /// scales it four times.
    /// </summary>
    string container => new CssBuilder("w-5rem h-5rem cursor-pointer border-round-sm mud-background-gray")
        .AddClass("shadow-2", !expanded)
        .AddClass("expanded shadow-4", expanded)
        .Build();

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "w-5rem h-5rem");

        // A cancelled or failed thumbnail renders only the empty outer box.
        if (!_cancelled)
        {
            if (thumbnail is null)
            {
                builder.OpenComponent<MudProgressCircular>(2);
                builder.AddComponentParameter(3, "Color", Color.Default);
                builder.AddComponentParameter(4, "Indeterminate", true);
                builder.CloseComponent();
            }
            else
            {
                builder.OpenElement(5, "div");
                builder.AddAttribute(6, "class", container);
                builder.AddAttribute(7, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Toggle));
                builder.OpenComponent<MudImage>(8);
                builder.AddComponentParameter(9, "ObjectFit", ObjectFit.Contain);
                builder.AddComponentParameter(10, "Class", "w-full h-full p-1");
                builder.AddComponentParameter(11, "Src", thumbnail);
                builder.AddComponentParameter(12, "Alt", Alt);
                builder.CloseComponent();
                builder.CloseElement();
            }
        }

        builder.CloseElement();
        builder.AddMarkupContent(13, "\n\n");
        builder.AddMarkupContent(14,
            "<style>\n    .expanded {\n        position:  absolute;\n        transform: matrix(4, 0, 0, 4, 0, 0);\n    }\n</style>");
    }

    protected override void OnInitialized()
    {
        ThumbnailCancellation.CancelAll += OnCancel;

        if (_cts.IsCancellationRequested)
        {
            _cancelled = true;
        }
    }

    /// <summary>
    /// The event may fire outside the renderer's context, so the re-render goes through
    /// InvokeAsync. Cancelling the token also aborts a pending semaphore wait or delay.
    /// </summary>
    void OnCancel()
    {
        _cancelled = true;
        _cts.Cancel();
        InvokeAsync(StateHasChanged);
    }

    public void Dispose()
    {
        ThumbnailCancellation.CancelAll -= OnCancel;
        // Cancelling before disposing stops an in-flight load, which then ends through its catch
        // block.
        _cts.Cancel();
        _cts.Dispose();
    }

    protected override async Task OnInitializedAsync()
    {
        if (_cts.IsCancellationRequested)
        {
            return;
        }

        try
        {
            await ThumbnailQueue.Semaphore.WaitAsync(_cts.Token);
            // This is set only after the wait succeeds, so the finally block releases the
            // semaphore only when this component acquired it.
            _hasLock = true;

            _cts.Token.ThrowIfCancellationRequested();
            // Holds the slot briefly before decoding, and the checks on either side stop work as
            // soon as cancellation is requested.
            await Task.Delay(40, _cts.Token);
            _cts.Token.ThrowIfCancellationRequested();

            using var image = await _images.CreateAsync(Src.LocalPath);
            if (image is not null)
            {
                // Resizes the image to Size, 250 by default, then stores it as a JPEG data URI
                // that replaces the spinner.
                image.Resize(Size);
                thumbnail = "data:image/jpeg;base64," + image.ToBase64String(ImageFormat.Jpeg);

                return;
            }

            // A null image means nothing could be created from the path, so it is treated like a
            // failure.
            _cancelled = true;
        }
        catch (Exception)
        {
            // Cancellation exceptions end up here too, so cancelled and failed loads look the
            // same.
            _cancelled = true;
        }
        finally
        {
            if (_hasLock)
            {
                ThumbnailQueue.Semaphore.Release();
            }
        }
    }

    void Toggle()
    {
        expanded = !expanded;
    }
}
