/*
 * Parameterless MediatR request asking whether the configured hot folder holds no image files.
 */
using MediatR;

namespace HotFolderPrint.Application.Settings.UseCases.ValidateDeleteHotFolderPrint
{
    public sealed class ValidateDeleteHotFolderPrintCommand : IRequest<bool>
    {
        public ValidateDeleteHotFolderPrintCommand()
        {
        }
    }
}
