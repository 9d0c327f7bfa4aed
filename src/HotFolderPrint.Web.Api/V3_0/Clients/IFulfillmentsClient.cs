/*
 * RestEase contract for fulfillments under API version 3.0: list them by event and location,
 * optionally narrowed by status, and replace one by its id.
 */
using HotFolderPrint.Web.Common.Models;
using HotFolderPrint.Web.Common.ReadModels;

using RestEase;

namespace HotFolderPrint.Web.Api.V3_0.Clients
{
    public interface IFulfillmentsClient
    {
        [Get("fulfillments")]
        [Header("Api-Version", "3.0")]
        Task<List<FulfillmentReadModel>> ListAsync([Query] Guid eventId, [Query] Guid locationId, [Query] string? status = null);

        [Put("fulfillments/{fulfillmentId}")]
        [Header("Api-Version", "3.0")]
        Task<FulfillmentReadModel> SetAsync([Path] Guid fulfillmentId, [Body] SetFulfillmentInput fulfillment);
    }
}
