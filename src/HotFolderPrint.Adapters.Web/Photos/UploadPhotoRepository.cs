using HotFolderPrint.Application.PartyPrint.Photos;
using HotFolderPrint.Web.Api.V3_0;
using Microsoft.Extensions.Logging;

namespace HotFolderPrint.Adapters.Web.Photos;

internal class UploadPhotoRepository : IUploadPhotoRepository
{
    private readonly IHotFolderPrintWeb _hotFolderPrintWeb;
    private readonly ILogger<IUploadPhotoRepository> _logger;

    public UploadPhotoRepository(IHotFolderPrintWeb hotFolderPrintWeb, ILogger<IUploadPhotoRepository> logger)
    {
        _hotFolderPrintWeb = hotFolderPrintWeb;
        _logger = logger;
    }

    public async Task<bool> UploadPhotoAsync(Guid eventId, Guid locationId, string identifier, string trackingId, string imageFilename)
    {
        try
        {
            using var stream = File.OpenRead(imageFilename);
            using var content = new MultipartFormDataContent();
            content.Add(new StreamContent(stream), "file", Path.GetFileName(imageFilename));

            await _hotFolderPrintWeb.Posts.CreateAsync(eventId, locationId, identifier, trackingId, content);
            return true;
        }
        catch (Exception e)
        {
            _logger.LogError($"UploadPhotoRepository::UploadPhotoAsync() exception {imageFilename} {e}");
        }

        return false;
    }
}
