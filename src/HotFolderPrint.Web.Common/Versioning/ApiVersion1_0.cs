/*
 * Concrete version that passes its constant "1.0" to the base.
 */
namespace HotFolderPrint.Web.Common.Versioning;

public sealed class ApiVersion1_0 : ApiVersion
{
    public const string Version = "1.0";

    public ApiVersion1_0()
        : base(Version)
    {
    }
}
