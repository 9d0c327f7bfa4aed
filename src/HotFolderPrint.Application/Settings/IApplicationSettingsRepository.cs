/*
 * Reads and updates application settings, each call returning an ApplicationSettings.
 */
namespace HotFolderPrint.Application.Settings;

public interface IApplicationSettingsRepository
{
    Task<ApplicationSettings> GetAsync();
    Task<ApplicationSettings> UpdateAsync(ApplicationSettings settings);
}
