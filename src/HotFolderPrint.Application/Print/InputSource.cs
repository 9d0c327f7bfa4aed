/*
 * Source of a print job: Folder, UI or PartyPrint.
 */
namespace HotFolderPrint.Application.Print;

public enum InputSource
{
    Folder,
    UI,
    PartyPrint
}
