/*
 * Wraps an HttpClient to save a URI's content to a local file and to probe whether the network is
 * reachable. Both methods catch exceptions and report them as false.
 */
using HotFolderPrint.Application.PartyPrint.Templates;
using Microsoft.Extensions.Logging;

namespace HotFolderPrint.Adapters.Web.Templates;

internal class HttpClientRepository : IHttpClientRepository
{
    private readonly HttpClient _httpClient;
    private readonly ILogger<IHttpClientRepository> _logger;

    public HttpClientRepository(
        HttpClient httpClient, 
        ILogger<IHttpClientRepository> logger
    )
    {
        _httpClient = httpClient;

        _logger = logger;
    }

    public async Task<bool> DownloadAsync(string uri, string filename)
    {
        try
        {
            // An HTTP error status makes GetStreamAsync throw, so the catch below returns false
            // and no file is created for it.
            using var stream = await _httpClient.GetStreamAsync(uri);

            // Any existing file with this name is overwritten.
            using var fileStream = new FileStream(filename,FileMode.Create, FileAccess.Write);
            
            await stream.CopyToAsync(fileStream);
            
            fileStream.Close();

            return true;
        }
        catch (Exception e)
        {
            _logger.LogError($"HttpClientRepository::DownloadAsync() Exception {e}");
        }

        return false;
    }

    public async Task<bool> IsNetworkConnected()
    {
        try
        {
            // Any HTTP response, even an error status, counts as connected, because GetAsync
            // throws only when no response is received.
            await _httpClient.GetAsync(_httpClient.BaseAddress);
            return true;
        }
        catch
        {
            // ignored
        }

        return false;
    }
}
