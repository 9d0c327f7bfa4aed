/*
 * Mutable status with a numeric code, display name and severity.
 */
namespace HotFolderPrint.Web.Common.ReadModels;

public sealed class StatusReadModel
{
    public int Code { get; set; }

    public string DisplayName { get; set; }

    public int Severity { get; set; }
}
