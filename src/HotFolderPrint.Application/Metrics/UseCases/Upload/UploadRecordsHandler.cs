/*
 * Sends stored metrics records to the web service, at most 20 per command, and does nothing while
 * the network is down. Each record is sent on its own: a failure is logged, counted on the record
 * and saved back, so the record stays stored, while every success is deleted together after the
 * loop.
 */
using HotFolderPrint.Application.PartyPrint.Templates;
using MediatR;
using Microsoft.Extensions.Logging;

namespace HotFolderPrint.Application.Metrics.UseCases.Upload;

internal class UploadRecordsCommandHandler(
    IMetricsRepository metricsRepository,
    IMetricsWebRepository metricsWebRepository,
    IHttpClientRepository httpClientRepository,
    ILogger<UploadRecordsCommandHandler> logger) : IRequestHandler<UploadRecordsCommand>
{
    private readonly IMetricsRepository _metricsRepository = metricsRepository;
    private readonly IMetricsWebRepository _metricsWebRepository = metricsWebRepository;
    private readonly IHttpClientRepository _httpClientRepository = httpClientRepository;
    private readonly ILogger<UploadRecordsCommandHandler> _logger = logger;

    /// <summary>
    /// Only this many records are fetched from the store per command.
    /// </summary>
    private const int _size = 20;

    public async Task Handle(UploadRecordsCommand request, CancellationToken cancellationToken)
    {
        if (!await _httpClientRepository.IsNetworkConnected())
        {
            return;
        }
       
        List<MetricsModel> metricsModelsDelete = [];

        var metricsModels = await _metricsRepository.FetchAsync(_size);
        foreach(var metricsModel in metricsModels)
        {
            try
            {
                await _metricsWebRepository.CreateAsync(metricsModel);
                metricsModelsDelete.Add(metricsModel);
            }
            catch (Exception e)
            {
                _logger.LogError($"Upload record excecption {e}");
                metricsModel.AddFailedSyncTry();
                await _metricsRepository.UpdateAsync(metricsModel);
            }
        }

        // Deletion runs once after every record in the batch has been tried, and is skipped when
        // nothing was uploaded.
        if (metricsModelsDelete.Any())
        {
            await _metricsRepository.DeleteAsync(metricsModelsDelete);
        }
    }
}
