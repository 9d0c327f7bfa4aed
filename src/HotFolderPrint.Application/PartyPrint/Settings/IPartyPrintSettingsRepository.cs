/*
 * Reads and writes party print settings. SetAsync writes every field at once. Each Update method
 * changes one part: node, event or general settings. All of them return the resulting model, and
 * only UpdateEventAsync takes payWall.
 */
namespace HotFolderPrint.Application.PartyPrint.Settings;

public interface IPartyPrintSettingsRepository
{
    Task<PartyPrintSettingsModel> GetAsync();
    Task<PartyPrintSettingsModel> SetAsync(bool partyPrintEnable, string uploadFolder, Guid nodeId, string activationCode, bool activated, Guid eventId, string eventName, Guid locationId, Guid templateId, string watermarkId, bool autoPrint);
    Task<PartyPrintSettingsModel> UpdateNodeAsync(Guid nodeId, string activationCode, bool activated);
    Task<PartyPrintSettingsModel> UpdateEventAsync(Guid eventId, string eventName, Guid locationId, Guid templateId, string watermarkId, bool autoPrint, bool payWall);
    Task<PartyPrintSettingsModel> UpdateSettingsAsync(bool partyPrintEnable, string uploadFolder);
}
