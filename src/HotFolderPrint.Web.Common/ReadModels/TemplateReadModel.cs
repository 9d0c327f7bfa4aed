/*
 * Mutable template read model with Guid, name, and lists of definitions and categories, both null
 * until assigned.
 */
using System;
using System.Collections.Generic;

namespace HotFolderPrint.Web.Common.ReadModels;

public sealed class TemplateReadModel
{
    public Guid TemplateId { get; set; }

    public string Name { get; set; }

    public List<TemplateDefinitionReadModel> Definitions { get; set; }
    public List<CategoryReadModel> Categories { get; set; }
}
