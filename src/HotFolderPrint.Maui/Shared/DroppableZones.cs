/*
 * Tracks the screen rectangles of the drop host elements and registers each one with the
 * dropped-files bus as an allowed drop area. UpdateDropZones asks the JS interop for each
 * rectangle. A window size change clears every rectangle and repeats the query with the interop
 * that was last used.
 */
using HotFolderPrint.Maui.Services;
using Microsoft.Maui.Graphics;

namespace HotFolderPrint.Maui.Shared;

internal class DroppableZones
{
    public IList<string> DropHostIds = ["DropHostContainer0", "DropHostContainer1"];
    public IList<Rect> BoundingRects => [.. _boundingRectsDict.Values];

    /// <summary>
    /// The dictionary is keyed by host id, and its sorting makes BoundingRects list the rectangles
    /// in id order.
    /// </summary>
    private SortedDictionary<string, Rect> _boundingRectsDict = [];

    private IDroppedFilesBus _droppedFilesBus;

    private JSInterop? _jsInterop;

    public DroppableZones(IDroppedFilesBus droppedFilesBus)
    {
        _droppedFilesBus = droppedFilesBus;
        // This does nothing until UpdateDropZones has stored an interop.
        _droppedFilesBus.WindowSizeChanged += async (_, _) =>
        {
            if (_jsInterop != null)
            {
                ClearRects();
                await UpdateDropZones(_jsInterop);
            }
        };
    }

    public async Task UpdateDropZones(JSInterop jsInterop)
    {
        _jsInterop = jsInterop;
        foreach (var dropHostId in DropHostIds)
        {
            var boundingRect = await jsInterop.GetBoundingRect(dropHostId);
            if (boundingRect != null)
            {
                // Removing before adding lets a repeated update replace the entry instead of
                // throwing; a null rectangle keeps the old entry.
                _boundingRectsDict.Remove(dropHostId);
                _boundingRectsDict.Add(dropHostId, boundingRect.Value);
                _droppedFilesBus.AddAllowedRect(dropHostId, boundingRect.Value);
            }
        }
    }

    public void ClearRects()
    {
        _droppedFilesBus.ClearAllowedRects();
        _boundingRectsDict.Clear();
    }
}
