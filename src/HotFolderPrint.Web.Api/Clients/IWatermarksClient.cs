/*
 * Downloads a watermark's source as a stream by id, under API version 1.0.
 */
using RestEase;

namespace HotFolderPrint.Web.Api.Clients
{
    public interface IWatermarksClient
    {
        [Get("watermarks/{watermarkId}")]
        [Header("Api-Version", "1.0")]
        Task<Stream?> GetSourceAsync([Path] string watermarkId);
    }
}
