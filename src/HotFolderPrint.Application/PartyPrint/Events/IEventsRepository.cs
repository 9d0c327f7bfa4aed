/*
 * Fetches event data as a PartyPrintSettingsModel.
 */
using HotFolderPrint.Application.PartyPrint.Settings;

namespace HotFolderPrint.Application.PartyPrint.Events;

public interface IEventsRepository
{
    Task<PartyPrintSettingsModel> GetAsync();
}
