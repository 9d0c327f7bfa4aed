/*
 * Local metrics store: add and update entries, fetch a number of entries, and delete a given list.
 */
namespace HotFolderPrint.Application.Metrics;

public interface IMetricsRepository
{
    Task AddAsync(MetricsModel metricsModel);
    Task UpdateAsync(MetricsModel metricsModel);
    Task<List<MetricsModel>> FetchAsync(int count);
    Task DeleteAsync(List<MetricsModel> metricsModels);
}
