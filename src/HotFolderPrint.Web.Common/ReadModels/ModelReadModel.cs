/*
 * Mutable model description: a number, a name and a type.
 */
namespace HotFolderPrint.Web.Common.ReadModels;

public sealed class ModelReadModel
{
    public int Number { get; set; }

    public string Name { get; set; }

    public string Type { get; set; }
}
