/*
 * Stored row for one partial matte file; Selected holds the owning group's flag, copied onto every
 * row by PartialMatteMapper.
 */
namespace HotFolderPrint.Adapters.Sqlite.PartialMattes;

internal sealed class PartialMatteEntity
{
	public required string Name { get; set; }
	public required string Size { get; set; }
	public required string Orientation { get; set; }
	public required Uri FilePath { get; set; }
	public required bool Selected { get; set; }
}
