/*
 * MediatR request carrying a proposed hot folder path. It is answered true when that path does not
 * overlap the party print upload folder.
 */
using MediatR;

namespace HotFolderPrint.Application.Settings.UseCases.ValidateHotfolderPrintDirectory
{
    public sealed class ValidateHotfolderPrintDirectoryCommand : IRequest<bool>
    {
        public string HotfolderPrintDirectory { get; }

        public ValidateHotfolderPrintDirectoryCommand(string hotfolderPrintDirectory)
        {
            HotfolderPrintDirectory = hotfolderPrintDirectory;
        }
    }
}
