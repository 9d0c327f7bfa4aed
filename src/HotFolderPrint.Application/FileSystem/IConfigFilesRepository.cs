/*
 * Reads image file types and QR code templates, and keeps a list of already uploaded files for
 * each upload folder.
 */
using HotFolderPrint.Application.FileSystem.UseCases.QRCodeTemplates;

namespace HotFolderPrint.Application.FileSystem;

public interface IConfigFilesRepository
{
    List<string> GetImageFileTypes();
    List<QRCodeTemplateModel> GetQRCodeTemplates();
    List<string> GetUploadedFiles(string uploadFolder);
    void SaveUploadedFiles(string uploadFolder, List<string> uploadedFiles);
    void DeleteUploadedFiles(string uploadFolder);
    void UpdateUploadFiles(string uploadFolder, List<string> uploadedFiles);
}
