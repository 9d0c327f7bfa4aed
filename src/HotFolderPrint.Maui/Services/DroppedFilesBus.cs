/*
 * A shared bus that carries drag-and-drop activity between the code that receives drops and the UI
 * that reacts to them. It holds an ordered set of allowed drop rectangles keyed by zone id, and
 * re-raises events for dropped files, hover changes and window resizes. Every raise goes through a
 * null-conditional invoke, so with no subscribers nothing happens.
 */
using Microsoft.Maui.Graphics;

namespace HotFolderPrint.Maui.Services;

public interface IDroppedFilesBus
{
    event EventHandler<IReadOnlyList<DroppedFile>> FilesDropped;
    event EventHandler<bool> IsHovering;

    event EventHandler WindowSizeChanged;
    void WindowSizeChange(object sender);

    IReadOnlyList<Rect> AllowedRects { get; }
    void AddAllowedRect(string zoneId, Rect rect);
    void ClearAllowedRects();

    void SetHovering(object sender, bool isHovering);
    void Publish(IReadOnlyList<DroppedFile> files);
}

public class DroppedFilesBus : IDroppedFilesBus
{
    readonly OrderedDictionary<string, Rect> _allowedRects = [];
    public IReadOnlyList<Rect> AllowedRects => _allowedRects.Values;

    /// <summary>
    /// Removing before adding replaces an existing zone's rectangle without throwing on a duplicate
    /// key, and moves that zone to the end of AllowedRects.
    /// </summary>
    public void AddAllowedRect(string zoneId, Rect rect)
    {
        _allowedRects.Remove(zoneId);
        _allowedRects.Add(zoneId, rect);
    }

    public void ClearAllowedRects()
    {
        _allowedRects.Clear();
    }

    public void Publish(IReadOnlyList<DroppedFile> files)
    {
        FilesDropped?.Invoke(this, files);
    }

    public event EventHandler<IReadOnlyList<DroppedFile>>? FilesDropped;
    public event EventHandler<bool>? DragHoverChanged;

    public void SetHover(bool isHovering)
    {
        DragHoverChanged?.Invoke(this, isHovering);
    }

    public event EventHandler<bool>? IsHovering;

    /// <summary>
    /// Passes the caller's sender through rather than the bus, so handlers can tell which component
    /// reported the hover.
    /// </summary>
    public void SetHovering(object sender, bool isHovering)
    {
        IsHovering?.Invoke(sender, isHovering);
    }

    public event EventHandler? WindowSizeChanged;

    public void WindowSizeChange(object sender)
    {
        WindowSizeChanged?.Invoke(sender, EventArgs.Empty);
    }
}
