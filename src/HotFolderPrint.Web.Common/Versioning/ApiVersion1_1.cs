/*
 * Concrete version that passes its constant "1.1" to the base.
 */
namespace HotFolderPrint.Web.Common.Versioning;

public sealed class ApiVersion1_1 : ApiVersion
{
    public const string Version = "1.1";

    public ApiVersion1_1()
        : base(Version)
    {
    }
}
