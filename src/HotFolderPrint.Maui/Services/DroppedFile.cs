/*
 * Describes one dropped file: its name, path, content type, optional length and the point where it
 * was dropped.
 */
using Microsoft.Maui.Graphics;

namespace HotFolderPrint.Maui.Services;

public class DroppedFile
{
    public required string Name { get; init; }
    public required string Path { get; init; }
    public required string ContentType { get; init; }
    public long? Length { get; init; }
    public required Point DropLocation { get; init; }
}
