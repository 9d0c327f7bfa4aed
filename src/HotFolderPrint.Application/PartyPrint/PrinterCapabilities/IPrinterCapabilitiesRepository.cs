/*
 * Builds the printer capabilities model and updates one printer's entry by serial number, where
 * connected is nullable. It also maps status strings and turns printers and their settings into
 * device entries.
 */
using HotFolderPrint.Application.Printers;
using HotFolderPrint.Application.Printers.Settings;
using HotFolderPrint.Web.Common.Models;

namespace HotFolderPrint.Application.PartyPrint.PrinterCapabilities;

public interface IPrinterCapabilitiesRepository
{
    PrinterCapabilitiesModel GetPrinterCapabilities();
    void UpdateCapabilities(string serialNumber, string printSize, int overcoat, string icm, bool? connected);
    string GetStatusString(string status);
    List<Device> GetDevices(List<Printer> printers, List<PrinterSettings> printerSettings);
}
