/*
 * Mutable company record with a name and a verified flag.
 */
namespace HotFolderPrint.Web.Common.Models;

public sealed class Company
{
    public string Name { get; set; }

    public bool Verified { get; set; }
}
