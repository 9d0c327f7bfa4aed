/*
 * Fetches a photo by string id as a stream, either full size or the web rendition, under API
 * version 1.0.
 */
using RestEase;

namespace HotFolderPrint.Web.Api.Clients
{
    public interface IPhotosClient
    {
        [Header("Api-Version", "1.0")]
        [Get("photos/{id}/full")]
        Task<Stream?> GetFullAsync([Path] string id);

        [Header("Api-Version", "1.0")]
        [Get("photos/{id}/web")]
        Task<Stream?> GetWebAsync([Path] string id);
    }
}
