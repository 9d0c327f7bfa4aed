/*
 * Reads the stored settings and pushes them through the shared ApplicationSettingsState, so
 * current subscribers receive the persisted values. Subscribers added after this call do not see
 * this push.
 */
using HotFolderPrint.Application.Settings.DataAccess;
using MediatR;

namespace HotFolderPrint.Application.Settings
{
    internal class LoadApplicationSettingsCommandHandler : IRequestHandler<LoadApplicationSettingsCommand>
    {
        private readonly IApplicationSettingsRepository _settings;
        private readonly ApplicationSettingsState _state;

        public LoadApplicationSettingsCommandHandler(IApplicationSettingsRepository settings, ApplicationSettingsState state)
        {
            _settings = settings;
            _state = state;
        }

        public async Task Handle(LoadApplicationSettingsCommand request, CancellationToken cancellationToken)
        {
            var settings = await _settings.GetAsync();
            _state.Set(settings);
        }
    }
}
