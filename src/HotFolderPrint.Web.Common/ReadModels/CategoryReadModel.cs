/*
 * Mutable read model pairing a category Guid with its name.
 */
using System;

namespace HotFolderPrint.Web.Common.ReadModels;

public sealed class CategoryReadModel
{
    public Guid CategoryId { get; set; }
    public string Name { get; set; }
}
