/*
 * Finds the first configured QR code template whose print size equals the requested one exactly
 * and returns it with its file name turned into a full local path under Res/QRCodeTemplates;
 * otherwise returns null.
 */
using MediatR;

namespace HotFolderPrint.Application.FileSystem.UseCases.QRCodeTemplates;

internal class QRCodeTemplatesCommandHandler(IFileSystemRepository fileSystemRepository, IConfigFilesRepository configFilesRepository) : IRequestHandler<QRCodeTemplatesCommand, QRCodeTemplateModel>
{
    private readonly IFileSystemRepository _fileSystemRepository = fileSystemRepository;
    private readonly IConfigFilesRepository _configFilesRepository = configFilesRepository;

    public async Task<QRCodeTemplateModel> Handle(QRCodeTemplatesCommand request, CancellationToken cancellationToken)
    {
        // A null template list gives null here rather than throwing.
        var qrCodeTemplateModel = _configFilesRepository.GetQRCodeTemplates()?.FirstOrDefault(x => x.PrintSize == request.PrintSize);
        if(qrCodeTemplateModel != null && !string.IsNullOrEmpty(qrCodeTemplateModel.TemplateFilename))
        {
            // This overwrites the file name on the object the repository returned.
            qrCodeTemplateModel.TemplateFilename = _fileSystemRepository.GetLocalFilePath(Path.Combine("Res", "QRCodeTemplates"), qrCodeTemplateModel.TemplateFilename);
            return qrCodeTemplateModel;
        }
        return null;
    }
}
