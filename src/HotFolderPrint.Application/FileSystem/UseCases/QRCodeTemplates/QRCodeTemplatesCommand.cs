/*
 * MediatR request for the QR code template matching a print size.
 */
using MediatR;

namespace HotFolderPrint.Application.FileSystem.UseCases.QRCodeTemplates;

public sealed class QRCodeTemplatesCommand(string printSize) : IRequest<QRCodeTemplateModel>
{
    public string PrintSize { get; } = printSize;
}
