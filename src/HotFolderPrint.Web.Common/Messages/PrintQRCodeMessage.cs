/*
 * Immutable message holding one access URI as a plain string.
 */
namespace HotFolderPrint.Web.Common.Messages;

public sealed class PrintQRCodeMessage
{
    public PrintQRCodeMessage(string accessUri)
    {
        this.AccessUri = accessUri;
    }

    public string AccessUri { get; }
}
