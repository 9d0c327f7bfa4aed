/*
 * Queues photos for download and printing, sets their status, and hands out downloaded photos. It
 * also uploads image files against a list of already uploaded ones.
 */
using HotFolderPrint.Application.Print;

namespace HotFolderPrint.Application.PartyPrint.Photos;

public interface IPhotoQueueService
{
    void AddToDownloadQueue(PhotoModel photoModel);
    void AddToPrintQueue(PhotoModel photoModel);
    Task SetStatus(PhotoModel photoModel, string status);
    Task<PhotoModel> GetDownloadedPhoto();
    Task<bool> UploadPhotos(List<string> imageFiles, List<string> uploadedFiles);
    Task SetPrintModelStatus(PrintModel printModel);
}
