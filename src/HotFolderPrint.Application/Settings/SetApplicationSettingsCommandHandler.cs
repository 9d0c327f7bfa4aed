/*
 * Saves new application settings and spreads them through the program. Handle compares culture
 * names with the stored settings and sends UpdateApplicationCultureCommand only when they differ.
 * It then persists the settings, reports success to the UI, applies the multi-cut timeout to the
 * printers repository and finally publishes the saved settings to subscribers.
 */
using HotFolderPrint.Application.Localization;
using HotFolderPrint.Application.Printers.Repositories;
using HotFolderPrint.Application.Settings.DataAccess;
using MediatR;

namespace HotFolderPrint.Application.Settings
{
    internal class SetApplicationSettingsCommandHandler : IRequestHandler<SetApplicationSettingsCommand>
    {
        private readonly IMediator _mediator;
        private readonly IApplicationSettingsRepository _settings;
        private readonly IPrintersRepository _printers;
        private readonly IUiNotifier _uiNotifier;
        private readonly ApplicationSettingsState _state;

        public SetApplicationSettingsCommandHandler(
            IMediator mediator,
            IApplicationSettingsRepository settings,
            ApplicationSettingsState state,
            IPrintersRepository printers,
            IUiNotifier uiNotifier)
        {
            _mediator = mediator;
            _settings = settings;
            _printers = printers;
            _state = state;
            _uiNotifier = uiNotifier;
        }

        public async Task Handle(SetApplicationSettingsCommand request, CancellationToken cancellationToken)
        {
            var existingSettings = await _settings.GetAsync();
            // CultureInfo.Name is compared as a string, so switching between two cultures with the
            // same name sends no culture command.
            if (existingSettings.Language.Name != request.ApplicationSettings.Language.Name)
            {
                var command = new UpdateApplicationCultureCommand(request.ApplicationSettings.Language);
                await _mediator.Send(command);
            }

            // The steps after this one use the settings returned by UpdateAsync, not the object
            // from the request.
            var settings = await _settings.UpdateAsync(request.ApplicationSettings);
            _uiNotifier.NotifySuccess("SetApplicationSettingsSuccess");

            _printers.SetMulticutTimeout(settings.MultiCutTimeout);

            _state.Set(settings);
        }
    }
}
