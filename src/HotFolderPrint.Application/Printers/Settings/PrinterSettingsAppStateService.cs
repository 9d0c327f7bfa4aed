using System.Reactive.Subjects;

namespace HotFolderPrint.Application.Printers.Settings;

public sealed class PrinterSettingsAppStateService
{
    private readonly Subject<string> _icmFiles = new();
    public IObservable<string> IcmFiles => _icmFiles;

    public void AddIcmFile(string icmFile)
    {
        _icmFiles.OnNext(icmFile);
    }
}
