/*
 * MediatR request with no data that triggers a metrics upload.
 */
using MediatR;

namespace HotFolderPrint.Application.Metrics.UseCases.Upload;

public sealed class UploadRecordsCommand : IRequest
{
}
