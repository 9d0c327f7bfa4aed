/*
 * Renders a scrollable container that a JavaScript PDF viewer fills, and bridges that viewer back
 * to .NET. On initialization the file at Url is read and turned into a base64 data URI. After a
 * render that has the URI, the viewer is started once through PdfViewerJsInterop and given a
 * DotNetObjectReference. JavaScript then calls DocumentLoaded and SetPdfViewerMetaData to report
 * page numbers, and those values are forwarded to the parent's callbacks. Any failure while
 * loading or initializing clears the URI and shows a localized error message in the container.
 */
using System.Threading.Tasks;
using HotFolderPrint.Maui.Resources.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using Microsoft.JSInterop;

namespace HotFolderPrint.Maui.Shared.PdfViewer;

public class PdfViewerJsInterop(IJSRuntime jsRuntime) : IAsyncDisposable
{
    /// <summary>
    /// The viewer module is imported lazily on the first InitializeAsync, and DisposeAsync disposes
    /// it only if that import happened.
    /// </summary>
    private readonly Lazy<Task<IJSObjectReference>> _moduleTask = new(()
        => jsRuntime.InvokeAsync<IJSObjectReference>(
            "import", "./js/hfp.pdf.js").AsTask());

    public async Task InitializeAsync(object objRef, string elementId, double scale,
        double rotation, string url)
    {
        var module = await _moduleTask.Value;
        await module.InvokeVoidAsync("initialize", objRef, elementId, scale, rotation, url);
    }

    public async ValueTask DisposeAsync()
    {
        if (_moduleTask.IsValueCreated)
        {
            var module = await _moduleTask.Value;
            await module.DisposeAsync();
        }
    }
}

public class PdfViewerEventArgs(int currentPage, int totalPages)
{
    public int CurrentPage { get; } = currentPage;
    public int TotalPages { get; } = totalPages;
}

public class PdfViewerModel
{
    public int PageNumber { get; set; }
    public int PagesCount { get; set; }
}

public class PdfViewer : ComponentBase, IDisposable
{
    /// <summary>
    /// The JavaScript viewer finds its container by this fixed element id.
    /// </summary>
    public const string Id = "pdf-document";

    [Parameter] public string? Url { get; set; }
    [Parameter] public EventCallback<PdfViewerEventArgs> OnDocumentLoaded { get; set; }
    [Parameter] public EventCallback<PdfViewerEventArgs> OnPageChanged { get; set; }
    [Inject] private IStringLocalizer<Localizations> l { get; set; } = null!;
    [Inject] private PdfViewerJsInterop _pdfInterop { get; set; } = null!;
    DotNetObjectReference<PdfViewer> objRef = null!;
    string pdfString = string.Empty;

    public ElementReference Element { get; set; }

    /// <summary>
    /// Initial zoom and rotation handed to the viewer; nothing in this component changes them
    /// afterwards.
    /// </summary>
    double scale = 1.5;
    double rotation;

    int pageNumber;
    int pagesCount;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "h-full overflow-y-auto");
        builder.AddAttribute(2, "id", Id);
        builder.AddElementReferenceCapture(3, value => Element = value);

        // Until an error occurs the container stays empty, ready for the JavaScript viewer to draw
        // into it.
        if (errorLoadingPdf)
        {
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "w-full h-full flex flex-row justify-content-center align-items-center");
            builder.OpenElement(6, "p");
            builder.AddAttribute(7, "style", "color: var(--mud-palette-error)");
            builder.AddContent(8, l["ErrorLoadingDocument"].Value);
            builder.CloseElement();
            builder.CloseElement();
        }

        builder.CloseElement();
    }

    protected override async Task OnInitializedAsync()
    {
        try
        {
            // The reference is created once and reused, so JavaScript can call the JSInvokable
            // methods on this instance.
            objRef ??= DotNetObjectReference.Create(this);

            var base64String = await PdfToBase64String();
            pdfString = $"data:application/pdf;base64,{base64String}";
        }
        catch (Exception)
        {
            // A null Url or unreadable file lands here and switches the component to its error
            // message.
            await HandlePageError();
        }
    }

    public async Task<string> PdfToBase64String()
    {
        return Convert.ToBase64String(
            await File.ReadAllBytesAsync(Url!)
        );
    }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        // The flag is set before the call, so the viewer is started at most once even if this call
        // fails or later renders happen.
        if (!viewerInitialized && pdfString.Length > 0)
        {
            viewerInitialized = true;
            try
            {
                await _pdfInterop.InitializeAsync(
                    objRef, Id, scale, rotation, pdfString);
            }
            catch (Exception)
            {
                await HandlePageError();
            }
        }

        await base.OnAfterRenderAsync(firstRender);
    }

    /// <summary>
    /// Called from JavaScript when the document has loaded. It re-renders before notifying the
    /// parent with the current page and page count.
    /// </summary>
    [JSInvokable]
    public void DocumentLoaded(PdfViewerModel pdfViewerModel)
    {
        if (pdfViewerModel is null)
        {
            return;
        }

        pageNumber = pdfViewerModel.PageNumber;
        pagesCount = pdfViewerModel.PagesCount;

        StateHasChanged();

        if (OnDocumentLoaded.HasDelegate)
        {
            OnDocumentLoaded.InvokeAsync(new PdfViewerEventArgs(pageNumber, pagesCount));
        }
    }

    /// <summary>
    /// Called from JavaScript on page changes. Unlike DocumentLoaded, it notifies the parent
    /// without re-rendering this component.
    /// </summary>
    [JSInvokable]
    public void SetPdfViewerMetaData(PdfViewerModel pdfViewerModel)
    {
        if (pdfViewerModel is null)
        {
            return;
        }

        pageNumber = pdfViewerModel.PageNumber;
        pagesCount = pdfViewerModel.PagesCount;

        if (OnPageChanged.HasDelegate)
        {
            OnPageChanged.InvokeAsync(new PdfViewerEventArgs(pageNumber, pagesCount));
        }
    }

    async Task HandlePageError()
    {
        pdfString = string.Empty;
        errorLoadingPdf = true;

        // InvokeAsync marshals the re-render onto the renderer's context, whichever path reached
        // this handler.
        await InvokeAsync(StateHasChanged);
    }

    bool errorLoadingPdf;
    bool viewerInitialized;

    public void Dispose() => objRef?.Dispose();
}
