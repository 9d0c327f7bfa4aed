/*
 * Downloads a watermark's source as a stream by id, under API version 3.0.
 */
using RestEase;

namespace HotFolderPrint.Web.Api.V3_0.Clients
{
    public interface IWatermarksClient
    {
        [Get("watermarks/{watermarkId}")]
        [Header("Api-Version", "3.0")]
        Task<Stream?> GetSourceAsync([Path] string watermarkId);
    }
}
