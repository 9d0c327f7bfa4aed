/*
 * MediatR request naming a hot folder directory for its handler to delete recursively, ignoring
 * any failure.
 */
using MediatR;

namespace HotFolderPrint.Application.Settings.UseCases.DeleteOldHotFolderPrintDirectory
{
    public sealed class DeleteOldHotFolderPrintDirectoryCommand : IRequest
    {
        public string HotfolderPrintDirectory { get; }

        public DeleteOldHotFolderPrintDirectoryCommand(string hotfolderPrintDirectory)
        {
            HotfolderPrintDirectory = hotfolderPrintDirectory;
        }
    }
}
