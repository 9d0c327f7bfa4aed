/*
 * Empty MediatR request that triggers reloading and publishing the stored application settings.
 */
using MediatR;

namespace HotFolderPrint.Application.Settings
{
    public sealed class LoadApplicationSettingsCommand : IRequest
    {
    }
}
