/*
 * Converts between stored border rows and the application's border types. Single rows become
 * Border values, and flat row lists are grouped into BorderGroup values. Going back, a group is
 * flattened into rows that each carry the group's selection flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using HotFolderPrint.Application.Borders;
using HotFolderPrint.Application.Common;

namespace HotFolderPrint.Adapters.Sqlite.Borders;
internal static class BorderMapper
{
    public static Border Map(BorderEntity entity)
    {
        // Orientation is stored as text. A name that does not parse as ImageOrientation throws
        // instead of falling back to a default value.
        if (!Enum.TryParse(entity.Orientation, out ImageOrientation orientation))
        {
            throw new ArgumentOutOfRangeException($"Orientation: '{entity.Orientation}' is not supported");
        }

        return new Border(
            name: entity.Name,
            size: entity.Size,
            orientation: orientation,
            filePath: entity.FilePath);
    }

    public static List<BorderGroup> Map(List<BorderEntity> entities)
    {
        // Rows that share name, size and selection form one group. Rows that differ only in
        // Selected end up in separate groups with the same name and size.
        return entities.GroupBy(border => new { border.Name, border.Size, border.Selected })
            .Select(group => new BorderGroup(
                name: group.Key.Name,
                size: group.Key.Size,
                selected: group.Key.Selected,
                borders: group.Select(Map).ToList()))
            .ToList();
    }

    /// <summary>
    /// The group's Selected value is copied onto every row, so all rows of one group are stored
    /// with the same flag.
    /// </summary>
    public static List<BorderEntity> Map(BorderGroup borderGroup)
    {
        return borderGroup.Borders
            .Select(border => new BorderEntity
            {
                Name = border.Name,
                Size = border.Size,
                Orientation = border.Orientation.ToString(),
                FilePath = border.FilePath,
                Selected = borderGroup.Selected
            })
            .ToList();
    }
}
