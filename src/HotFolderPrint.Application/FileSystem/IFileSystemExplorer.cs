/*
 * Contract for opening a file system path.
 */
namespace HotFolderPrint.Application.FileSystem;

public interface IFileSystemExplorer
{
    void Open(string path);
}
