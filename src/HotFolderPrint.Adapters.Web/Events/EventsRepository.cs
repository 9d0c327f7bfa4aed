using HotFolderPrint.Application.PartyPrint.Events;
using HotFolderPrint.Application.PartyPrint.Settings;
using HotFolderPrint.Web.Api.V3_0;
using HotFolderPrint.Web.Common.Models;

namespace HotFolderPrint.Adapters.Web.Events;

internal class EventsRepository : IEventsRepository
{
    private readonly IHotFolderPrintWeb _hotFolderPrintWeb;
    private readonly IPartyPrintSettingsRepository _partyPrintSettingsRepository;

    public EventsRepository(IHotFolderPrintWeb hotFolderPrintWeb, IPartyPrintSettingsRepository partyPrintSettingsRepository)
    {
        _hotFolderPrintWeb = hotFolderPrintWeb;
        _partyPrintSettingsRepository = partyPrintSettingsRepository;
    }

    // The node's first event and its first location; empty when the node has none (not activated).
    public async Task<PartyPrintSettingsModel> GetAsync()
    {
        var settings = await _partyPrintSettingsRepository.GetAsync();

        var events = await _hotFolderPrintWeb.Events.ListAsync(settings.NodeId.ToString());

        var ev = events?.FirstOrDefault();
        var location = ev?.Locations?.FirstOrDefault();
        var locationSettings = location?.Settings ?? new Dictionary<string, string>();

        return new PartyPrintSettingsModel
        {
            EventId = ev?.EventId ?? Guid.Empty,
            EventName = ev?.Name ?? string.Empty,
            LocationId = location?.LocationId ?? Guid.Empty,
            TemplateId = location?.Templates?.FirstOrDefault() ?? Guid.Empty,
            WatermarkId = locationSettings.GetValueOrDefault(Setting.Keys.WatermarkId) ?? string.Empty,
            AutoPrint = locationSettings.GetValueOrDefault(Setting.Keys.AutoFulfill) == "true",
            Paywall = ev?.Paywall ?? false
        };
    }
}
