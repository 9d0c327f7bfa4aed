/*
 * Downloads a full-size photo from the web API by its external ID into a local file and checks
 * that the file opens as an image. It makes up to three attempts. A missing response stream or an
 * HTTP 404 ends the attempts at once. A decode failure deletes the file and waits one second
 * before the next attempt, and other exceptions retry right away. The method returns true only
 * when the image factory produced an image.
 */
using System.Net;
using IXVONO.Images;
using HotFolderPrint.Application.PartyPrint.Photos;
using HotFolderPrint.Web.Api.V3_0;
using Microsoft.Extensions.Logging;
using RestEase;

namespace HotFolderPrint.Adapters.Web.Photos;

internal class DownloadPhotoRepository : IDownloadPhotoRepository
{
    private readonly IHotFolderPrintWeb _hotFolderPrintWeb;

    private readonly ILogger<IDownloadPhotoRepository> _logger;

    private readonly IImageFactory _imageFactory;

    public DownloadPhotoRepository(IHotFolderPrintWeb hotFolderPrintWeb, ILogger<IDownloadPhotoRepository> logger, IImageFactory imageFactory)
    {
        _hotFolderPrintWeb = hotFolderPrintWeb;
        
        _logger = logger;
        
        _imageFactory = imageFactory;
    }

    public async Task<bool> DownloadPhotoAsync(string filename, string externalId)
    {
        _logger.LogInformation($"DownloadPhotoRepository::DownloadPhotoAsync() start {DateTime.Now.ToString("HH:mm:ss.fff")} - {externalId} : {filename}");

        // Each failure that does not return falls through to the next of the three attempts, and
        // false is returned after the third.
        for (var i = 0; i < 3; i++)
        {
            try
            {
                using var stream = await _hotFolderPrintWeb.Photos.GetFullAsync(externalId);

                // A null stream is treated as final and is not retried.
                if (stream == null)
                {
                    _logger.LogError("DownloadPhotoRepository::DownloadPhotoAsync() Failed to get source photo " + externalId);
                    return false;
                }

                // FileMode.Create overwrites a file left by an earlier attempt or an earlier call.
                using (var fileStream = new FileStream(filename,FileMode.Create, FileAccess.Write))
                {
                    stream.CopyTo(fileStream);

                    fileStream.Close();

                    stream.Dispose();
                   
                    try
                    {
                        // Opening the saved file through the image factory checks that the
                        // downloaded bytes decode as an image; the image is disposed straight
                        // after the check.
                        using var img = _imageFactory.Create(filename, PixelFormat.Format32bppPre);
                       
                        _logger.LogInformation($"DownloadPhotoRepository::DownloadPhotoAsync() end {DateTime.Now.ToString("HH:mm:ss.fff")} - {externalId} : {filename}");
                       
                        return img != null;
                    }
                    catch (Exception e)
                    {
                        _logger.LogError($"DownloadPhotoRepository::DownloadPhotoAsync() failed to open the bitmap {externalId} {e}");
                        // The file that cannot be decoded is removed so no unusable file stays
                        // under this name, and the delay spaces out the retry.
                        File.Delete(filename);
                        await Task.Delay(1000);
                    }
                }
            }
            catch (ApiException e)
            {
                _logger.LogError($"DownloadPhotoRepository::DownloadPhotoAsync() exception  {externalId} {e}");

                // A 404 means the photo does not exist, so retrying cannot help; other API errors
                // go on to the next attempt.
                if (e.StatusCode == HttpStatusCode.NotFound)
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                _logger.LogError($"DownloadPhotoRepository::DownloadPhotoAsync() exception  {externalId} {e}");
            }
        }

        return false;
    }
}
