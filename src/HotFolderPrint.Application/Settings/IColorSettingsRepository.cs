/*
 * Reads and updates color settings, each call returning a ColorSettings.
 */
namespace HotFolderPrint.Application.Settings;

public interface IColorSettingsRepository
{
    Task<ColorSettings> GetAsync();
    Task<ColorSettings> UpdateAsync(ColorSettings settings);
}
