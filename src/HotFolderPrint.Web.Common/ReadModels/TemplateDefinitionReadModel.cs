/*
 * Mutable template definition: size, orientation and source URI, all strings.
 */
namespace HotFolderPrint.Web.Common.ReadModels;

public sealed class TemplateDefinitionReadModel
{
    public string Size { get; set; }
    public string Orientation { get; set; }

    public string SourceUri { get; set; }
}
