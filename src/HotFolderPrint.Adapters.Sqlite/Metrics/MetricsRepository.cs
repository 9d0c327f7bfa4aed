using HotFolderPrint.Application.Metrics;
using Microsoft.EntityFrameworkCore;

namespace HotFolderPrint.Adapters.Sqlite.Metrics;

internal class MetricsRepository : IMetricsRepository
{
    private readonly HotFolderPrintDbContext _context;

    public MetricsRepository(HotFolderPrintDbContext context)
    {
        _context = context;
    }

    public async Task AddAsync(MetricsModel metricsModel)
    {
        await _context.Metrics.AddAsync(MetricsMapper.Map(metricsModel));
        await _context.SaveChangesAsync();
    }

    public async Task UpdateAsync(MetricsModel metricsModel)
    {
        _context.Metrics.Update(MetricsMapper.Map(metricsModel));
        await _context.SaveChangesAsync();
    }

    public async Task<List<MetricsModel>> FetchAsync(int count)
    {
        return MetricsMapper.Map(await _context.Metrics.OrderBy(x => x.InputTime).Take(count).ToListAsync());
    }

    public async Task DeleteAsync(List<MetricsModel> metricsModels)
    {
        _context.Metrics.RemoveRange(MetricsMapper.Map(metricsModels));
        await _context.SaveChangesAsync();
    }
}
