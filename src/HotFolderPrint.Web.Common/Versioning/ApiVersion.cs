/*
 * Abstract base holding a version string set through the protected constructor.
 */
namespace HotFolderPrint.Web.Common.Versioning;

public abstract class ApiVersion
{
    protected ApiVersion(string version)
    {
        this.CurrentVersion = version;
    }

    public string CurrentVersion { get; private set; }
}
