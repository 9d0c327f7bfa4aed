namespace HotFolderPrint.Application.PartyPrint.Settings;

// Registered by AddApplication; nothing in the repository calls a member of it.
public sealed class PartyPrintSettingsService
{
}
