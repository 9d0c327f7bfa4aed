/*
 * Holds one stored border row: its name, size, orientation text, file location and selection flag.
 */
using System;

namespace HotFolderPrint.Adapters.Sqlite.Borders;
internal sealed class BorderEntity
{
    public required string Name { get; set; }
    public required string Size { get; set; }
    public required string Orientation { get; set; }
    public required Uri FilePath { get; set; }
    public required bool Selected { get; set; }
}
