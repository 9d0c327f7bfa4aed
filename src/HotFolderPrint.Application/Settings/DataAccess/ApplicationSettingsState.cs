/*
 * Broadcasts application settings to whoever subscribes.
 */
using System.Reactive.Subjects;

namespace HotFolderPrint.Application.Settings.DataAccess
{
    public sealed class ApplicationSettingsState
    {
        /// <summary>
        /// A plain Subject keeps no last value, so a subscriber receives only the settings passed
        /// to Set after it subscribed.
        /// </summary>
        private Subject<ApplicationSettings> _applicationSettings;
        public IObservable<ApplicationSettings> ApplicationSettings { get { return _applicationSettings; } }

        public ApplicationSettingsState()
        {
            _applicationSettings = new Subject<ApplicationSettings>();
        }

        public void Set(ApplicationSettings applicationSettings)
        {
            _applicationSettings.OnNext(applicationSettings);
        }
    }
}
