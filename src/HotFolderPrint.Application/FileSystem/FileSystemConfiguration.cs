/*
 * Directories holds folder names used as path segments, as the archive handler does with Archives
 * and a print size; FileSystemConfiguration stores a base application path set once at
 * construction.
 */
namespace HotFolderPrint.Application.FileSystem;

public class Directories
{
    public const string Prints = "Prints";
    public const string Images = "Images";
    public const string Templates = "Templates";
    public const string Borders = "Borders";
    public const string PartialMattes = "PartialMattes";
    public const string Archives = "Archives";
    public const string PartyPrint = "PartyPrint";
    public const string Staging = "Staging";
    /// <summary>
    /// The only entry that spans two folder levels.
    /// </summary>
    public const string Data = "Res/Data";
    public const string Logs = "Logs";
}

public class FileSystemConfiguration
{
    public string BaseApplicationPath { get; }

    public FileSystemConfiguration(string baseApplicationPath)
    {
        BaseApplicationPath = baseApplicationPath;
    }
}
