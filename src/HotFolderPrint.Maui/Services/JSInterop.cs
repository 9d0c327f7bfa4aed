/*
 * Wraps calls into browser JavaScript for the Blazor UI. Slider styling, element bounds and
 * integer-range input limits go through a module that is imported on first use and shared
 * afterwards. Clipboard, history and reload call browser globals directly. Most calls log and
 * swallow exceptions, but GoBack and Reload let them reach the caller.
 */
using Microsoft.JSInterop;
using Microsoft.Maui.Graphics;
using Microsoft.Extensions.Logging;

namespace HotFolderPrint.Maui.Services;

public class JSInterop : IAsyncDisposable
{
    readonly IJSRuntime jsRuntime;
    readonly ILogger<JSInterop> logger;
    readonly Lazy<Task<IJSObjectReference>> _moduleTask;

    public JSInterop(IJSRuntime jsRuntime, ILogger<JSInterop> logger)
    {
        this.jsRuntime = jsRuntime;
        this.logger = logger;

        // The polyfill import starts here and is not awaited, so construction does not wait for
        // it.
        _ = jsRuntime.InvokeAsync<IJSObjectReference>("import", "./js/polyfills.js");

        // Lazy ensures the module is imported at most once, and only when a module-backed method
        // first needs it.
        _moduleTask = new (() => 
            jsRuntime.InvokeAsync<IJSObjectReference>("import", "./js/interop.js").AsTask());
    }

    public async ValueTask ApplySliderStyle(
        string className, string trackBackgroundImage, string thumbColor)
    {
        try
        {
            var module = await _moduleTask.Value;

            await module.InvokeAsync<bool>(
                "applySliderStyle", className, trackBackgroundImage, thumbColor);
        }
        catch (Exception e)
        {
            logger.LogError(e.Message, e);
        }
    }

    public async Task CopyToClipboard(string text)
    {
        try
        {
            await jsRuntime.InvokeVoidAsync("navigator.clipboard.writeText", text);
        }
        catch (Exception e)
        {
            logger.LogError(e.Message, e);
        }
    }

    public async Task GoBack()
    {
        await jsRuntime.InvokeVoidAsync("history.back");
    }

    public async Task Reload()
    {
        await jsRuntime.InvokeVoidAsync("location.reload");
    }

    /// <summary>
    /// Returns null when the import or the JavaScript call fails, so callers must handle a missing
    /// rectangle.
    /// </summary>
    public async Task<Rect?> GetBoundingRect(string elementId)
    {
        try
        {
            var module = await _moduleTask.Value;
            return await module.InvokeAsync<Rect?>("getBoundingClientRect", elementId);
        }
        catch (Exception e)
        {
            logger.LogError(e.Message, e);
            return null;
        }
    }

    public async ValueTask DisposeAsync()
    {
        // Only an imported module is disposed; if nothing ever used it, disposal does not trigger
        // an import.
        if (_moduleTask.IsValueCreated)
        {
            GC.SuppressFinalize(this);
            var module = await _moduleTask.Value;
            await module.DisposeAsync();
        }
    }

    public async Task RestrictToIntegerRange(string id, int min, int max)
    {
        try
        {
            var module = await _moduleTask.Value;
            await module.InvokeVoidAsync("restrictToIntegerRange", id, min, max);
        }
        catch (Exception e)
        {
            logger.LogError(e.Message, e);
        }
    }
}
