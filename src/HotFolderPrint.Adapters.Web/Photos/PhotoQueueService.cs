using System.Threading.Channels;
using HotFolderPrint.Application.FileSystem;
using HotFolderPrint.Application.Metrics.UseCases.Upload;
using HotFolderPrint.Application.PartyPrint.Fulfillments.UseCases.Photo;
using HotFolderPrint.Application.PartyPrint.Photos;
using HotFolderPrint.Application.PartyPrint.Settings;
using HotFolderPrint.Application.Print;
using HotFolderPrint.Web.Api.V3_0;
using HotFolderPrint.Web.Common.Models;
using MediatR;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace HotFolderPrint.Adapters.Web.Photos;

// Downloads the fulfilments' photos one at a time, prints them, reports their statuses to the server,
// and every few seconds posts the upload folder's new photos and uploads the metrics records.
internal sealed class PhotoQueueService : BackgroundService, IPhotoQueueService
{
    private readonly Channel<PhotoModel> _downloadQueue = Channel.CreateUnbounded<PhotoModel>();
    private readonly Channel<PhotoModel> _printQueue = Channel.CreateUnbounded<PhotoModel>();
    private readonly IServiceScopeFactory _scopeFactory;
    private readonly IHotFolderPrintWeb _hotFolderPrintWeb;
    private readonly ILogger<IPhotoQueueService> _logger;

    public PhotoQueueService(IServiceScopeFactory scopeFactory, IHotFolderPrintWeb hotFolderPrintWeb, ILogger<IPhotoQueueService> logger)
    {
        _scopeFactory = scopeFactory;
        _hotFolderPrintWeb = hotFolderPrintWeb;
        _logger = logger;
    }

    // The photo's file is named <fulfilment id>_<photo's external id>.jpg (see MessagesHub).
    public void AddToDownloadQueue(PhotoModel photoModel) => _downloadQueue.Writer.TryWrite(photoModel);

    public void AddToPrintQueue(PhotoModel photoModel) => _printQueue.Writer.TryWrite(photoModel);

    public async Task<PhotoModel> GetDownloadedPhoto() => await _printQueue.Reader.ReadAsync();

    public async Task SetStatus(PhotoModel photoModel, string status)
    {
        try
        {
            using var scope = _scopeFactory.CreateScope();
            var settings = await scope.ServiceProvider.GetRequiredService<IPartyPrintSettingsRepository>().GetAsync();

            await _hotFolderPrintWeb.Fulfillments.SetAsync(photoModel.FulfillmentId,
                new SetFulfillmentInput(settings.EventId, settings.LocationId, photoModel.PostId, new Fulfillment(photoModel.Quantity, status)));
        }
        catch (Exception e)
        {
            _logger.LogError($"PhotoQueueService::SetStatus() exception {photoModel.FulfillmentId} {status} {e}");
        }
    }

    public async Task<bool> UploadPhotos(List<string> imageFiles, List<string> uploadedFiles)
    {
        using var scope = _scopeFactory.CreateScope();
        var settings = await scope.ServiceProvider.GetRequiredService<IPartyPrintSettingsRepository>().GetAsync();
        var uploadPhotoRepository = scope.ServiceProvider.GetRequiredService<IUploadPhotoRepository>();

        var uploaded = false;
        foreach (var imageFile in imageFiles.Except(uploadedFiles).ToList())
        {
            if (await uploadPhotoRepository.UploadPhotoAsync(settings.EventId, settings.LocationId, settings.Identifier, Guid.NewGuid().ToString("N"), imageFile))
            {
                uploadedFiles.Add(imageFile);
                uploaded = true;
            }
        }

        return uploaded;
    }

    public async Task SetPrintModelStatus(PrintModel printModel)
    {
        if (printModel.Source != InputSource.PartyPrint)
        {
            return;
        }

        var status = printModel.Status switch
        {
            "NotifyJobCompleted" => Fulfillment.Statuses.Completed,
            "Failed" or "NotifyJobCanceledWithError" => Fulfillment.Statuses.Errored,
            _ => null
        };

        if (status != null)
        {
            await SetStatus(new PhotoModel { FulfillmentId = Guid.Parse(printModel.Id), PostId = Guid.Parse(printModel.ExternalId), Quantity = printModel.Copies }, status);
        }
    }

    protected override Task ExecuteAsync(CancellationToken stoppingToken) =>
        Task.WhenAll(DownloadAsync(stoppingToken), PrintAsync(stoppingToken), UploadAsync(stoppingToken));

    private async Task DownloadAsync(CancellationToken stoppingToken)
    {
        await foreach (var photo in _downloadQueue.Reader.ReadAllAsync(stoppingToken))
        {
            await SetStatus(photo, Fulfillment.Statuses.Processing);
            try
            {
                using var scope = _scopeFactory.CreateScope();
                var externalId = Path.GetFileNameWithoutExtension(photo.ImageFilename).Split('_', 2)[1];

                if (await scope.ServiceProvider.GetRequiredService<IDownloadPhotoRepository>().DownloadPhotoAsync(photo.ImageFilename, externalId))
                {
                    AddToPrintQueue(photo);
                    continue;
                }
            }
            catch (Exception e)
            {
                _logger.LogError($"PhotoQueueService::DownloadAsync() exception {photo.FulfillmentId} {e}");
            }

            await SetStatus(photo, Fulfillment.Statuses.Errored);
        }
    }

    private async Task PrintAsync(CancellationToken stoppingToken)
    {
        while (!stoppingToken.IsCancellationRequested)
        {
            var photo = await GetDownloadedPhoto().WaitAsync(stoppingToken);
            try
            {
                using var scope = _scopeFactory.CreateScope();
                if (!await scope.ServiceProvider.GetRequiredService<IMediator>().Send(new FulfillmentsPhotoCommand(photo), stoppingToken))
                {
                    await SetStatus(photo, Fulfillment.Statuses.Errored);
                }
            }
            catch (Exception e)
            {
                _logger.LogError($"PhotoQueueService::PrintAsync() exception {photo.FulfillmentId} {e}");
                await SetStatus(photo, Fulfillment.Statuses.Errored);
            }
        }
    }

    private async Task UploadAsync(CancellationToken stoppingToken)
    {
        using var timer = new PeriodicTimer(TimeSpan.FromSeconds(5));
        while (await timer.WaitForNextTickAsync(stoppingToken))
        {
            try
            {
                using var scope = _scopeFactory.CreateScope();
                var settings = await scope.ServiceProvider.GetRequiredService<IPartyPrintSettingsRepository>().GetAsync();

                if (settings.PartyPrintEnable && settings.EventId != Guid.Empty && Directory.Exists(settings.UploadFolder))
                {
                    var configFiles = scope.ServiceProvider.GetRequiredService<IConfigFilesRepository>();
                    var imageFiles = scope.ServiceProvider.GetRequiredService<IFileSystemRepository>().GetAllFiles(settings.UploadFolder, configFiles.GetImageFileTypes());
                    var uploadedFiles = configFiles.GetUploadedFiles(settings.UploadFolder);

                    if (await UploadPhotos(imageFiles, uploadedFiles))
                    {
                        configFiles.SaveUploadedFiles(settings.UploadFolder, uploadedFiles);
                    }
                }

                await scope.ServiceProvider.GetRequiredService<IMediator>().Send(new UploadRecordsCommand(), stoppingToken);
            }
            catch (Exception e)
            {
                _logger.LogError($"PhotoQueueService::UploadAsync() exception {e}");
            }
        }
    }
}
