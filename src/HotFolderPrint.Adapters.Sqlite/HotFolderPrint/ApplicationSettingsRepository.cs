/*
 * Loads and saves the single application settings row through the EF Core context, converting
 * between the stored entity and the ApplicationSettings model with HotFolderPrintMapper. GetAsync
 * inserts and saves a default row when the table is empty, so a read on a fresh database still
 * returns settings. UpdateAsync copies each model field onto the first row, or onto a default
 * entity if none exists, then inserts or updates, saves, and rereads the row to return it.
 */
using HotFolderPrint.Application.Settings;
using Microsoft.EntityFrameworkCore;

namespace HotFolderPrint.Adapters.Sqlite.HotFolderPrint;

internal class ApplicationSettingsRepository : IApplicationSettingsRepository
{
    private readonly HotFolderPrintDbContext _context;

    public ApplicationSettingsRepository(HotFolderPrintDbContext _context)
    {
        this._context = _context;
    }

    public async Task<ApplicationSettings> GetAsync()
    {
        var entity = await _context.ApplicationSettings.FirstOrDefaultAsync();
        if (entity == null)
        {
            entity = HotFolderPrintMapper.DefaultEntity;
            await _context.AddAsync(entity);
            await _context.SaveChangesAsync();

            // Reads the newly saved default back by the Id it was given on save.
            entity = await _context.ApplicationSettings.AsTracking().FirstAsync(x => x.Id == entity.Id);
        }

        return HotFolderPrintMapper.Map(entity);
    }

    public async Task<ApplicationSettings> UpdateAsync(ApplicationSettings settings)
    {
        // Tracking query, so the setters below act on an entity the context already tracks.
        var entity = await _context.ApplicationSettings.AsTracking().FirstOrDefaultAsync();
        entity ??= HotFolderPrintMapper.DefaultEntity;

        entity.SetAcceptedEula(settings.AcceptedEula);
        entity.SetLanguage(settings.Language.Name);
        entity.SetMeasurementUnit(settings.MeasurementUnit.ToString());
        entity.SetMultiCutTimeout(settings.MultiCutTimeout);
        entity.SetArchiveImages(settings.ArchiveImages);
        entity.SetArchiveBorderImages(settings.ArchiveBorderImages);
        entity.SetHotFolderPrintDirectory(settings.HotFolderPrintDirectory);
        entity.SetPrinterSelction(settings.PrinterSelection);
        entity.SetStartMinimized(settings.StartMinimized);

        // The fallback default is not tracked, so it is added as a new row; a queried row is
        // updated.
        if (_context.Entry(entity).State == EntityState.Detached)
            _context.Add(entity); // no settings row yet
        else
            _context.Update(entity);
        await _context.SaveChangesAsync();

        // The result is reread from the database rather than mapped from the in-memory entity.
        entity = await _context.ApplicationSettings.FirstAsync();
        return HotFolderPrintMapper.Map(entity);
    }
}
