using HotFolderPrint.Application.FileSystem;
using Microsoft.Extensions.Logging;

namespace HotFolderPrint.Adapters.HostSystem.FileSystem;

internal class FileSystemRepository : IFileSystemRepository
{
    public string BaseApplicationPath => _config.BaseApplicationPath;

    public FileSystemRepository(ILogger<FileSystemRepository> logger, FileSystemConfiguration config)
    {
        _logger = logger;
        _config = config;
    }

    public string CreateLocalDirectory(string name)
    {
        var directory = GetLocalDirectory(name);
        if (!Directory.Exists(directory))
        {
            Directory.CreateDirectory(directory);
        }

        return directory;
    }

    public bool DeleteFile(string filename)
    {
        if (!File.Exists(filename))
        {
            return true;
        }

        try
        {
            File.Delete(filename);
            return true;
        }
        catch (Exception)
        {
        }

        return false;
    }

    public void DeleteFiles(string directory)
    {
        if (!Directory.Exists(directory))
        {
            return;
        }

        var files = Directory.GetFiles(directory).ToList();
        foreach (var file in files)
        {
            DeleteFile(file);
        }
    }

    public bool IsFileLock(string filename)
    {
        var isFileLocked = true;

        try
        {
            if (!File.Exists(filename))
            {
                // a missing file is reported as locked
                return isFileLocked;
            }

            using (FileStream inputStream = File.Open(filename, FileMode.Open, FileAccess.Read, FileShare.None))
            {
                if (inputStream != null && inputStream.Length > 0)
                {
                    isFileLocked = false;
                }

                inputStream?.Close();
            }
        }
        catch (Exception)
        {
        }

        return isFileLocked;
    }

    public string GetLocalFilePath(string directory, string filename)
    {
        var location = CreateLocalDirectory(directory);
        return Path.Combine(location, filename);
    }

    /// <summary>
    /// Gets a directory path based on a series of folders
    /// </summary>
    public string GetLocalDirectory(params string[] paths)
    {
        var localPaths = paths.ToList();
        localPaths.Insert(0, _config.BaseApplicationPath);

        return Path.Combine(localPaths.ToArray());
    }

    public string GetLocalDirectory(string name)
    {
        return GetLocalDirectory(new string[] { name });
    }

    public List<string> GetAllFiles(string directory, List<string> fileTypes)
    {
        var files = new List<string>();

        try
        {
            var info = new DirectoryInfo(directory);
            foreach (var file in info.EnumerateFiles("*.*", SearchOption.AllDirectories).ToList())
            {
                try
                {
                    var ext = file.Extension.ToLower().TrimStart('.');
                    if (ext.Length == 0 || !fileTypes.Any(x => x.Contains(ext)))
                    {
                        continue;
                    }

                    files.Add(file.FullName);
                }
                catch (Exception ex)
                {

                }
            }
        }
        catch (Exception ex)
        {
            _logger.LogError("Exception encountered: " + ex.Message);
        }

        return files;
    }

    public void UpdateDirectories(string baseDirectory, List<string> directories)
    {
        if (!Directory.Exists(baseDirectory))
        {
            Directory.CreateDirectory(baseDirectory);
        }

        try
        {
            // Get all the directories
            var subDirectories = Directory.GetDirectories(baseDirectory, "*", SearchOption.TopDirectoryOnly)
                .Select(x => new DirectoryInfo(x).Name).ToList();

            // find the extra directories
            var directoriesToCreate = directories.Except(subDirectories).ToList();
            var directoriesToRemove = subDirectories.Except(directories).ToList();

            // add the missing
            foreach (var dir in directoriesToCreate)
            {
                Directory.CreateDirectory(Path.Combine(baseDirectory, dir));
            }

            // remove the extras
            foreach (var dir in directoriesToRemove)
            {
                Directory.Delete(Path.Combine(baseDirectory, dir), true);
            }
        }
        catch (Exception ex)
        {
        }
    }

    public List<T> ReadDataFromFile<T>(string filePath) where T : class
    {
        var json = string.Empty;

        try
        {
            json = File.ReadAllText(filePath);
        }
        catch (Exception ex)
        {
            _logger.LogError("Exception occurred when trying to read from file " + ex.Message);
        }

        if (json == string.Empty)
        {
            return new List<T>();
        }

        return Newtonsoft.Json.JsonConvert.DeserializeObject<List<T>>(json);
    }

    /// <summary>
    /// Copy the file stream to the destination
    /// </summary>
    public void CopyStreamToLocation(Stream stream, string location, bool skipIfUnchanged = true)
    {
        using (var fileStream = new FileStream(location, FileMode.Create, FileAccess.Write))
        {
            if (skipIfUnchanged && stream.Length == fileStream.Length)
            {
                return;
            }
            stream.CopyTo(fileStream);
        }
    }

    public string CopyFileToLocation(string filePath, string destination, string filename)
    {
        var dir = CreateLocalDirectory(destination);
        var newPath = Path.Combine(dir, filename);

        var index = 1;

        // File exists, duplicate the file
        while (File.Exists(newPath))
        {
            var ext = Path.GetExtension(newPath);
            if (!ext.Contains('.'))
            {
                ext = "." + ext;
            }

            var newFilename = $"{Path.GetFileNameWithoutExtension(filename)}-{index}{ext}";
            newPath = Path.Combine(dir, newFilename);

            ++index;
        }

        try
        {
            File.Copy(filePath, newPath);
            return newPath;
        }   
        catch (Exception ex)
        {
            _logger.LogError("Exception occurred trying to copy file " + ex.Message);
        }

        return null;
    }

    private readonly ILogger<FileSystemRepository> _logger;
    private readonly FileSystemConfiguration _config;
}
