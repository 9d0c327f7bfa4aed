/*
 * Builds the per-platform file-type filters for three kinds of picker: images, templates and
 * colour profiles. Each method maps WinUI, MacCatalyst and macOS to one shared extension list.
 * Image extensions come from the config repository at call time, while template and profile
 * extensions are fixed in code.
 */
using HotFolderPrint.Application.FileSystem;
using Microsoft.Maui.Devices;

namespace HotFolderPrint.Maui.Services;

public class FilePickerOption(IConfigFilesRepository configFilesRepository)
{
    public Dictionary<DevicePlatform, IEnumerable<string>> GetImageFileOptions()
    {
        var imageFileTypes = configFilesRepository.GetImageFileTypes();

        return new()
        {
            { DevicePlatform.WinUI, imageFileTypes },
            { DevicePlatform.MacCatalyst, imageFileTypes },
            { DevicePlatform.macOS, imageFileTypes },
        };
    }

    public Dictionary<DevicePlatform, IEnumerable<string>> GetTemplateFileOptions()
    {
        // Templates accept only PNG files.
        string[] templateFileTypes = [".png"];

        return new()
        {
            { DevicePlatform.WinUI, templateFileTypes },
            { DevicePlatform.MacCatalyst, templateFileTypes },
            { DevicePlatform.macOS, templateFileTypes },
        };
    }

    public Dictionary<DevicePlatform, IEnumerable<string>> GetIcmFileOptions()
    {
        string[] icmFileTypes = [".icc", ".icm"];

        return new()
        {
            { DevicePlatform.WinUI, icmFileTypes },
            { DevicePlatform.MacCatalyst, icmFileTypes },
            { DevicePlatform.macOS, icmFileTypes },
        };
    }
}
