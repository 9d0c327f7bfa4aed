/*
 * Uploads one image file for an event and location, reporting success.
 */
namespace HotFolderPrint.Application.PartyPrint.Photos;

public interface IUploadPhotoRepository
{
    Task<bool> UploadPhotoAsync(Guid eventId, Guid locationId, string identifier, string trackingId, string imageFilename);
}
