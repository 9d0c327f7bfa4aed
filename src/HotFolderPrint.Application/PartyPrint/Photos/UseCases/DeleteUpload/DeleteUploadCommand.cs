namespace HotFolderPrint.Application.PartyPrint.Photos.UseCases.DeleteUpload;

public sealed class DeleteUploadCommand : IRequest
{
}
