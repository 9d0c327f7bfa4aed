/*
 * Sends one metrics entry to a web endpoint.
 */
namespace HotFolderPrint.Application.Metrics;

public interface IMetricsWebRepository
{
    Task CreateAsync(MetricsModel metricsModel);
}
