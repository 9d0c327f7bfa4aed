/*
 * Resolves the photostrip print size for a print size name, and builds a photostrip image for a
 * photo, reporting success.
 */
using HotFolderPrint.Application.PartyPrint.Photos;
using HotFolderPrint.Application.Printers;
using HotFolderPrint.Application.Settings;

namespace HotFolderPrint.Application;

public interface IPhotostripService
{
    PrintSize GetPhotostripPrintSize(string printSize);
    bool CreatePhotostripImage(PhotoModel photo, PrintSize printSize);
}
