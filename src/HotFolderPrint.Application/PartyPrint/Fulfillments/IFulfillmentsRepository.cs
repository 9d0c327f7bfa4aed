/*
 * Fetches the fulfillment list as photo models.
 */
using HotFolderPrint.Application.PartyPrint.Photos;

namespace HotFolderPrint.Application.PartyPrint.Fulfillments;

public interface IFulfillmentsRepository
{
    Task<List<PhotoModel>> GetFulfillmentList();
}
