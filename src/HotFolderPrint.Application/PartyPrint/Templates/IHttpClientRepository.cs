/*
 * Downloads a URI to a file and checks network connectivity.
 */
namespace HotFolderPrint.Application.PartyPrint.Templates;

public interface IHttpClientRepository
{
    Task<bool> DownloadAsync(string uri, string filename);
    Task<bool> IsNetworkConnected();
}
