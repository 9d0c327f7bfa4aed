using System.Reactive.Subjects;
using HotFolderPrint.Application.Printers.Repositories;

namespace HotFolderPrint.Application.Printers.List;

public sealed class PrintersListService(IPrinterSettingsRepository settings)
{
    private readonly IPrinterSettingsRepository _settings = settings;
    private readonly BehaviorSubject<List<PrinterModel>> _printers = new([]);
    public IObservable<List<PrinterModel>> Printers => _printers;

    public async Task UpdatePrintersList(List<Printer> printers)
    {
        List<PrinterModel> printerModels = [];
        foreach (var printer in printers)
        {
            var printerSettings = await _settings.GetPrinterSettingsAsync(printer.SerialNumber);
            var printerName = printerSettings != null ? printerSettings.DisplayName : printer.PrinterModel;
            var mediaType = string.IsNullOrEmpty(printer.MediaType) ? printer.PaperType : printer.PaperType + printer.MediaType;
            printerModels.Add(new PrinterModel(printerName, printer.PrinterModel, printer.Status, mediaType, printer.MediaRemaining, printer.LifeCounter, printer.SerialNumber, printer.FirmwareVersion, printer.ColorDataVersion));
        }
        _printers.OnNext(printerModels);
    }
}
