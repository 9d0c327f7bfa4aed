/*
 * Converts partial mattes between stored rows and domain groups. Rows are grouped by name, size
 * and selected flag, each row becoming a PartialMatte with a parsed orientation; the reverse
 * flattens a group into one row per matte.
 */
using HotFolderPrint.Application.Common;
using HotFolderPrint.Application.PartialMattes;

namespace HotFolderPrint.Adapters.Sqlite.PartialMattes;

internal static class PartialMatteMapper
{
	public static PartialMatte Map(PartialMatteEntity entity)
	{
		// An orientation string that does not parse aborts the whole mapping with an exception.
		if (!Enum.TryParse(entity.Orientation, out ImageOrientation orientation))
		{
			throw new ArgumentOutOfRangeException($"Orientation: '{entity.Orientation}' is not supported");
		}

		return new PartialMatte(
			entity.Name,
			entity.Size,
			orientation,
			entity.FilePath);
	}

	public static List<PartialMatteGroup> Map(List<PartialMatteEntity> entities)
	{
		// Rows with equal name and size but different Selected values end up in two separate
		// groups.
		return entities
			.GroupBy(partialMatte => new { partialMatte.Name, partialMatte.Size, partialMatte.Selected })
			.Select(group => new PartialMatteGroup(
				group.Key.Name,
				group.Key.Size,
				group.Key.Selected,
				[.. group.Select(Map)]))
			.ToList();
	}

	public static List<PartialMatteEntity> Map(PartialMatteGroup partialMatteGroup)
	{
		// Every row gets the group's Selected flag, not a per-matte value.
		return [.. partialMatteGroup.PartialMattes.Select(partialMatte => new PartialMatteEntity
		{
			Name = partialMatte.Name,
			Size = partialMatte.Size,
			Orientation = partialMatte.Orientation.ToString(),
			FilePath = partialMatte.FilePath,
			Selected = partialMatteGroup.Selected,
		})];
	}
}
