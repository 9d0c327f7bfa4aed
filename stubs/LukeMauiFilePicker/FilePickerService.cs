// Stand-in for the LukeMauiFilePicker package (the OS file dialog of a MAUI app), which is not served:
// only what SizedUpload uses. PickFileAsync opens a MudBlazor dialog in the browser that shows the UI; the
// file the user gives there is saved to a temporary file on this machine, which stands for the picked file.
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Storage;
using MudBlazor;

namespace LukeMauiFilePicker;

public interface IPickFile
{
    string FileName { get; }
    FileResult? FileResult { get; }
}

public interface IFilePickerService
{
    Task<IPickFile?> PickFileAsync(string title, Dictionary<DevicePlatform, IEnumerable<string>>? types);
}

public class FilePickerService(IDialogService dialogs) : IFilePickerService
{
    public async Task<IPickFile?> PickFileAsync(string title, Dictionary<DevicePlatform, IEnumerable<string>>? types)
    {
        var accept = types == null ? null : string.Join(",", types.Values.SelectMany(t => t).Distinct());
        var dialog = await dialogs.ShowAsync<PickFileDialog>(title, new DialogParameters { [nameof(PickFileDialog.Accept)] = accept });
        var result = await dialog.Result;
        return result is { Canceled: false, Data: string path } ? new PickFile(new FileResult(path)) : null;
    }

    private sealed record PickFile(FileResult FileResult) : IPickFile
    {
        public string FileName => FileResult.FileName;
    }
}

public static class ServiceCollectionExtensions
{
    public static IServiceCollection AddFilePicker(this IServiceCollection services)
        => services.AddScoped<IFilePickerService, FilePickerService>();
}
