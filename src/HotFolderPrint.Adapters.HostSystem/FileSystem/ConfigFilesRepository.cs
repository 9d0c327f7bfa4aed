using HotFolderPrint.Application.FileSystem;
using HotFolderPrint.Application.FileSystem.UseCases.QRCodeTemplates;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;

namespace HotFolderPrint.Adapters.HostSystem.FileSystem;

internal class ConfigFilesRepository : IConfigFilesRepository
{
    private static List<string> _imageFileTypes = new();

    public ConfigFilesRepository(IFileSystemRepository fileSystemRepository, ILogger<IConfigFilesRepository> logger)
    {
        _fileSystemRepository = fileSystemRepository;
        _logger = logger;
    }

    public List<string> GetImageFileTypes()
    {
        List <string> fileTypes = null;

        // Only load the file types once
        if (_imageFileTypes.Count > 0)
        {
            return _imageFileTypes;
        }

        try
        {
            var fileTypesFile = _fileSystemRepository.GetLocalFilePath("Res", "FileTypes.json");
            if (File.Exists(fileTypesFile))
            {
                fileTypes = JsonConvert.DeserializeObject<List<string>>(File.ReadAllText(fileTypesFile));
            }
        }
        catch (Exception ex)
        {
            _logger.LogError($"ConfigFilesRepository::GetImageFileTypes() Exception {ex}");
        }

        if (fileTypes == null || !fileTypes.Any())
        {
            fileTypes = [
                ".jpg"];
        }

        _imageFileTypes = fileTypes;

        return _imageFileTypes;
    }

    public List<QRCodeTemplateModel> GetQRCodeTemplates()
    {
        try
        {
            var templatePath = Path.Combine("Res", "QRCodeTemplates");

            var filename = _fileSystemRepository.GetLocalFilePath(templatePath, "Templates.json");
            if (File.Exists(filename))
            {
                return JsonConvert.DeserializeObject<List<QRCodeTemplateModel>>(File.ReadAllText(filename));
            }
        }
        catch (Exception ex)
        {
            _logger.LogError($"ConfigFilesRepository::GetQRCodeTemplates() Exception {ex}");
        }

        return null;
    }

    public List<string> GetUploadedFiles(string uploadFolder)
    {
        List<string> uploadedFiles = null;

        if (string.IsNullOrEmpty(uploadFolder))
        {
            return new List<string>();
        }

        try
        {
            var filename = Path.Combine(uploadFolder, _uploadFilename);
            if (File.Exists(filename))
            {
                uploadedFiles = JsonConvert.DeserializeObject<List<string>>(File.ReadAllText(filename));
            }
        }
        catch (Exception ex)
        {
            _logger.LogError($"ConfigFilesRepository::GetUploadedFiles() Exception {ex}");
        }

        // Catch all
        if (uploadedFiles == null)
        {
            uploadedFiles = new List<string>();
        }

        return uploadedFiles;
    }

    public void SaveUploadedFiles(string uploadFolder, List<string> uploadedFiles)
    {
        if (string.IsNullOrEmpty(uploadFolder))
        {
            return;
        }

        try
        {
            var json = JsonConvert.SerializeObject(uploadedFiles, Formatting.Indented);
            var filename = Path.Combine(uploadFolder, _uploadFilename);
            File.WriteAllText(filename, json);
        }
        catch (Exception ex)
        {
            _logger.LogError($"ConfigFilesRepository::SaveUploadedFiles() Exception {ex}");
        }
    }

    public void DeleteUploadedFiles(string uploadFolder)
    {
        if (string.IsNullOrEmpty(uploadFolder))
        {
            return;
        }

        try
        {
            var filename = Path.Combine(uploadFolder, _uploadFilename);
            _fileSystemRepository.DeleteFile(filename);
        }
        catch (Exception ex)
        {
            _logger.LogError($"ConfigFilesRepository::DeleteUploadedFiles() Exception {ex}");
        }
    }

    public void UpdateUploadFiles(string uploadFolder, List<string> uploadedFiles)
    {
        if (string.IsNullOrEmpty(uploadFolder))
        {
            uploadedFiles.Clear();
            return;
        }

        // If the config file does not exists, reset the in memory list
        var filename = Path.Combine(uploadFolder, _uploadFilename);
        if (uploadedFiles.Any() && !File.Exists(filename))
        {
            uploadedFiles.Clear();
            return;
        }
    }

    private readonly IFileSystemRepository _fileSystemRepository;
    private readonly ILogger<IConfigFilesRepository> _logger;
    private string _uploadFilename= "Upload.json";
}
