/*
 * Concrete version that passes its constant "3.0" to the base.
 */
namespace HotFolderPrint.Web.Common.Versioning;

public sealed class ApiVersion3_0 : ApiVersion
{
    public const string Version = "3.0";

    public ApiVersion3_0()
        : base(Version)
    {
    }
}
