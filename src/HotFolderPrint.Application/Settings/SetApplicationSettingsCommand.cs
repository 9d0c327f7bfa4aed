/*
 * MediatR request carrying the full settings object that its handler persists, applies and
 * publishes.
 */
using MediatR;

namespace HotFolderPrint.Application.Settings
{
    public sealed class SetApplicationSettingsCommand : IRequest
    {
        public ApplicationSettings ApplicationSettings { get; }

        public SetApplicationSettingsCommand(ApplicationSettings applicationSettings)
        {
            ApplicationSettings = applicationSettings;
        }
    }
}
