/*
 * Copies the embedded resources of the HotFolderPrint.Content assembly to local files, turning
 * each dotted resource name into subfolders plus a file name. If the assembly fails to load, the
 * error is logged and startup continues with nothing copied. Copied files overwrite existing ones.
 * IcmConfigurationsPIE.json is never copied. Names with no dot after the prefix are ignored.
 */
using HotFolderPrint.Application.FileSystem;
using HotFolderPrint.Application.LifeCycles;
using Microsoft.Extensions.Logging;

namespace HotFolderPrint.Maui.LifeCycles.StartupTasks;

sealed public class CreateSystemFilesStartupTask : IStartupTask
{
    private readonly FileSystemConfiguration _config;

    private readonly IFileSystemRepository _fileSystem;
    private readonly ILogger<CreateSystemFilesStartupTask> _logger;

    public CreateSystemFilesStartupTask(FileSystemConfiguration config, IFileSystemRepository fileSystem, ILogger<CreateSystemFilesStartupTask> logger)
    {
        _fileSystem = fileSystem;
        _config = config;
        _logger = logger;
    }

    public Task RunAsync()
    {
        System.Reflection.Assembly assembly;

        try
        {
            assembly = System.Reflection.Assembly.Load("HotFolderPrint.Content");
        }
        catch (Exception ex)
        {
            _logger.LogError("Error loading assembly: " + ex.Message);
            return Task.CompletedTask;
        }
        foreach (var resourceName in assembly.GetManifestResourceNames())
        {
            string fileName = string.Empty;
            string subFolder = string.Empty;

            // Example: "HotFolderPrint.Content.Templates.Label.json" becomes
            // "Templates.Label.json" and splits into three parts. The last two form "Label.json",
            // and the rest, "Templates", becomes the subfolder.
            var relativeName = resourceName.Replace("HotFolderPrint.Content.", "");

            var parts = relativeName.Split(".");
            if (parts.Length > 1)
            {
                // With exactly two parts, such as "Readme.txt", the whole name is the file name
                // and the subfolder stays empty.
                if (parts.Length == 2)
                {
                    fileName = string.Join(".", parts);
                    parts = [];
                }
                else
                {
                    fileName = parts[^2] + "." + parts[^1];
                    parts = parts[..(parts.Length - 2)];
                    subFolder = string.Join(Path.DirectorySeparatorChar, parts);
                }

                var filePath = _fileSystem.GetLocalFilePath(subFolder, fileName);


                // `using var` disposes the stream at the end of each loop pass, including when
                // continue is taken.
                using var stream = assembly.GetManifestResourceStream(resourceName);
                if (stream == null)
                {
                    _logger.LogError($"Resource '{resourceName}' not found.");
                    continue;
                }

                // IcmConfigurations.json is copied with overwrite like other files.
                // "IcmConfigurationsPIE.json" does not contain that text, so it reaches the next
                // check and is skipped.
                if (relativeName.Contains("IcmConfigurations.json"))
                {
                    _fileSystem.CopyStreamToLocation(stream, filePath, true);
                    continue;
                }
                else if (relativeName.Contains("IcmConfigurationsPIE.json"))
                {
                    continue;
                }

                _fileSystem.CopyStreamToLocation(stream, filePath, true);
            }
        }

        return Task.CompletedTask;
    }
}
