using HotFolderPrint.Application.Settings;
using Microsoft.EntityFrameworkCore;

namespace HotFolderPrint.Adapters.Sqlite.Settings;

internal class ColorSettingsRepository : IColorSettingsRepository
{
    private readonly HotFolderPrintDbContext _context;

    public ColorSettingsRepository(HotFolderPrintDbContext context)
    {
        _context = context;
    }

    public async Task<ColorSettings> GetAsync()
    {
        var entity = await _context.ColorSettings.FirstOrDefaultAsync();
        if (entity == null)
        {
            entity = ColorSettingsMapper.DefaultEntity;
            await _context.AddAsync(entity);
            await _context.SaveChangesAsync();
        }

        return ColorSettingsMapper.Map(entity);
    }

    public async Task<ColorSettings> UpdateAsync(ColorSettings settings)
    {
        await GetAsync(); // creates the row on first use
        var entity = await _context.ColorSettings.AsTracking().FirstAsync();

        entity.SetBrightness(settings.Brightness);
        entity.SetContrast(settings.Contrast);
        entity.SetSaturation(settings.Saturation);
        entity.SetRed(settings.Red);
        entity.SetGreen(settings.Green);
        entity.SetBlue(settings.Blue);
        entity.SetAutoColor(settings.AutoColor);

        await _context.SaveChangesAsync();

        return ColorSettingsMapper.Map(entity);
    }
}
