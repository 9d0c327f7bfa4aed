/*
 * RestEase contract for posts under API version 1.0: request the post list for an event location,
 * and upload a file as a post for a device and tracking id.
 */
using System.Net.Http;

using HotFolderPrint.Web.Common.ReadModels;

using RestEase;

namespace HotFolderPrint.Web.Api.Clients
{
    public interface IPostsClient
    {
        /// <summary>
        /// No list comes back from this call; the caller passes a connection id, such as the one
        /// MessagingClient.GetConnectionId returns.
        /// </summary>
        [Header("Api-Version", "1.0")]
        [Post("events/{eventId}/locations/{locationId}/posts/request-list")]
        Task RequestListAsync([Path] Guid eventId, [Path] Guid locationId, [Query] string connectionId);

        /// <summary>
        /// The multipart content is sent as the body exactly as built by the caller.
        /// </summary>
        [Header("Api-Version", "1.0")]
        [Post("events/{eventId}/locations/{locationId}/devices/{deviceId}/tracking/{trackingId}/post")]
        Task<PostReadModel> CreateAsync([Path] Guid eventId, [Path] Guid locationId, [Path] string deviceId, [Path] string trackingId, [Body] MultipartFormDataContent file);
    }
}
