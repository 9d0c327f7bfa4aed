/*
 * Fetches a photo by string id as a stream, either full size or the web rendition, under API
 * version 3.0.
 */
using RestEase;

namespace HotFolderPrint.Web.Api.V3_0.Clients
{
    public interface IPhotosClient
    {
        [Header("Api-Version", "3.0")]
        [Get("photos/{id}/full")]
        Task<Stream?> GetFullAsync([Path] string id);

        [Header("Api-Version", "3.0")]
        [Get("photos/{id}/web")]
        Task<Stream?> GetWebAsync([Path] string id);
    }
}
