using HotFolderPrint.Application.PartyPrint.Fulfillments;
using HotFolderPrint.Application.PartyPrint.Photos;
using HotFolderPrint.Application.PartyPrint.Settings;
using HotFolderPrint.Web.Api.V3_0;
using HotFolderPrint.Web.Common.Models;

namespace HotFolderPrint.Adapters.Web.Fulfillments;

internal class FulfillmentsRepository : IFulfillmentsRepository
{
    private readonly IHotFolderPrintWeb _hotFolderPrintWeb;
    private readonly IPartyPrintSettingsRepository _partyPrintSettingsRepository;

    public FulfillmentsRepository(IHotFolderPrintWeb hotFolderPrintWeb, IPartyPrintSettingsRepository partyPrintSettingsRepository)
    {
        _hotFolderPrintWeb = hotFolderPrintWeb;
        _partyPrintSettingsRepository = partyPrintSettingsRepository;
    }

    // The pending fulfilments of the event's location.
    public async Task<List<PhotoModel>> GetFulfillmentList()
    {
        var settings = await _partyPrintSettingsRepository.GetAsync();

        var fulfillments = await _hotFolderPrintWeb.Fulfillments.ListAsync(settings.EventId, settings.LocationId, Fulfillment.Statuses.Pending);

        return fulfillments.Select(x => new PhotoModel
        {
            FulfillmentId = x.FulfillmentId,
            PostId = x.PostId,
            Quantity = x.Quantity,
            PrintSize = x.PreferredPrintSize
        }).ToList();
    }
}
