/*
 * File and directory operations under the application's base path: create, list, copy, delete,
 * check locks and read typed data.
 */
using System.IO;

namespace HotFolderPrint.Application.FileSystem;

public interface IFileSystemRepository
{
    public string BaseApplicationPath { get; }
    string CreateLocalDirectory(string name);
    bool DeleteFile(string filename);
    void DeleteFiles(string directory);
    bool IsFileLock(string filename);
    string GetLocalFilePath(string directory, string filename);
    /// <summary>
    /// A call with one string, such as GetLocalDirectory("Borders"), binds to the string overload
    /// below, because C# prefers the normal form over the expanded params form.
    /// </summary>
    string GetLocalDirectory(params string[] paths);
    string GetLocalDirectory(string name);
    List<string> GetAllFiles(string directory, List<string> fileTypes);
    void UpdateDirectories(string baseDirectory, List<string> directories);
    List<T> ReadDataFromFile<T>(string filePath) where T : class;
    string CopyFileToLocation(string source, string destination, string filename);
    void CopyStreamToLocation(Stream stream, string location, bool skipIfUnchanged = true);
}
