/*
 * Downloads a photo by external id to a file name, reporting success.
 */
namespace HotFolderPrint.Application.PartyPrint.Photos;

public interface IDownloadPhotoRepository
{
    Task<bool> DownloadPhotoAsync(string filename, string externalId);
}
