/*
 * Mutable watermark record; Id starts empty, CompanyId and DivisionId null.
 */
namespace HotFolderPrint.Web.Common.Models;

public sealed class Watermark
{
    public string Id { get; set; } = string.Empty;

    public string CompanyId { get; set; }

    public string DivisionId { get; set; }
}
