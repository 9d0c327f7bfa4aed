/*
 * Resolves the local PNG path of the configured template for a print size and orientation,
 * downloading it once and reusing the file afterwards. The template ID comes from the party print
 * settings, and the template's definitions from the web API. The definition's source URI is
 * fetched only when no file exists yet. The semaphore lets one caller at a time check and
 * download. Null means no template is configured, no definition matches, or the file is not
 * available.
 */
using HotFolderPrint.Application.FileSystem;
using HotFolderPrint.Application.PartyPrint.Settings;
using HotFolderPrint.Application.PartyPrint.Templates;
using HotFolderPrint.Web.Api.V3_0;
using Microsoft.Extensions.Logging;

namespace HotFolderPrint.Adapters.Web.Templates;

internal class TemplatesRepository : ITemplatesRepository
{
    private readonly IHttpClientRepository _httpClientRepository;
    private readonly IHotFolderPrintWeb _hotFolderPrintWeb;
    private readonly IPartyPrintSettingsRepository _partyPrintSettingsRepository;
    private readonly IFileSystemRepository _fileSystemRepository;
    private readonly ILogger<ITemplatesRepository> _logger;
    private readonly SemaphoreSlim _semaphore;

    public TemplatesRepository(
        IHttpClientRepository httpClientRepository, 
        IHotFolderPrintWeb hotFolderPrintWeb, 
        IPartyPrintSettingsRepository partyPrintSettingsRepository, 
        IFileSystemRepository fileSystemRepository,
        ILogger<ITemplatesRepository> logger
        )
    {
        _httpClientRepository = httpClientRepository;
       
        _hotFolderPrintWeb = hotFolderPrintWeb;
  
        _partyPrintSettingsRepository = partyPrintSettingsRepository;
        
        _fileSystemRepository = fileSystemRepository;

        _logger = logger;

        // A count of 1 makes the check-then-download below exclusive, so two callers do not write
        // the same file at once.
        _semaphore = new SemaphoreSlim(1, 1);
    }
    
    public async Task<string?> GetAsync(string printSize, string orientation)
    {
        var partyPrintSettingsModel = await _partyPrintSettingsRepository.GetAsync();

        // Guid.Empty means no template is selected, so no API call is made.
        if (partyPrintSettingsModel.TemplateId == Guid.Empty)
        {
            return null;
        }

        try
        {
            var template = await _hotFolderPrintWeb.Templates.FetchSingleAsync(partyPrintSettingsModel.TemplateId);

            if (template == null)
            {
                _logger.LogError($"TemplateRepository::GetAsync() Unable to find template {partyPrintSettingsModel.TemplateId}");
                return null;
            }

            // The size is normalised to the definition format, for example "s6P8" becomes "6.8";
            // this value is also part of the cached file name.
            var size = printSize.TrimStart('s').Replace("P", ".");
            
            // The name joins template ID, size and orientation, so each combination is cached as
            // its own file.
            var filename = Path.Combine(_fileSystemRepository.GetLocalDirectory("Templates"), $"{partyPrintSettingsModel.TemplateId}_{size}_{orientation}.png");

            var templateDefinition = template.Definitions?.FirstOrDefault(x =>
                x.Size == size && x.Orientation == orientation);
       
            if (templateDefinition == null)
            {
                _logger.LogError($"TemplateRepository::GetAsync() Unable to find template {partyPrintSettingsModel.TemplateId}_{size}_{orientation}");
                return null;
            }

            var available = false;

            await _semaphore.WaitAsync();

            // An existing file skips the download, and a definition without a source URI never
            // triggers one.
            if (!File.Exists(filename) && !string.IsNullOrEmpty(templateDefinition.SourceUri))
            {
                available = await _httpClientRepository.DownloadAsync(templateDefinition.SourceUri, filename);

                if (!available)
                {
                    // A failed download may leave a partial file, and deleting it stops the next
                    // call from treating it as cached.
                    File.Delete(filename);
                }
            }

            // This also marks a file cached by an earlier call as available.
            if (File.Exists(filename))
            {
                available = true;
            }

            _semaphore.Release();

            if (available)
            {
                return filename;
            }
        }
        catch (Exception e)
        {
            _logger.LogError($"TemplateRepository::GetAsync() exception {e}");
        }

        return null;
    }
}
