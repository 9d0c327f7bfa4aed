/*
 * Deletes the given directory and everything in it, synchronously. Any exception, such as one for
 * a missing folder or a file in use, is swallowed, so the caller always sees a completed task.
 */
using MediatR;

namespace HotFolderPrint.Application.Settings.UseCases.DeleteOldHotFolderPrintDirectory
{
    internal class DeleteOldHotFolderPrintDirectoryCommandHandle : IRequestHandler<DeleteOldHotFolderPrintDirectoryCommand>
    {
        public Task Handle(DeleteOldHotFolderPrintDirectoryCommand request, CancellationToken cancellationToken)
        {
            try
            {
                Directory.Delete(request.HotfolderPrintDirectory, true);
            }
            catch { }

            return Task.CompletedTask;
        }
    }
}
