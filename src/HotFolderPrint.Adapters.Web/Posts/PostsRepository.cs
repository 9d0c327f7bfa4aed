/*
 * Asks the web API to send the posts list for the configured event and location, addressed to the
 * current message connection. The request goes out only when auto print is on, printer
 * capabilities are known, both IDs are set and a connection ID exists. The call only sends the
 * request. A true result means the request was sent, not that any posts arrived. Unmet conditions
 * and any exception both give false; exceptions are logged and not rethrown.
 */
using HotFolderPrint.Application.PartyPrint.Posts;
using HotFolderPrint.Application.PartyPrint.PrinterCapabilities;
using HotFolderPrint.Application.PartyPrint.Settings;
using HotFolderPrint.Web.Api.V3_0;
using Microsoft.Extensions.Logging;

namespace HotFolderPrint.Adapters.Web.Posts;

internal class PostsRepository : IPostsRepository
{
    private readonly IHotFolderPrintWeb _hotFolderPrintWeb;
    
    private readonly IPartyPrintSettingsRepository _partyPrintSettingsRepository;
 
    private readonly IPrinterCapabilitiesRepository _printerCapabilitiesRepository;

    private readonly ILogger<IPostsRepository> _logger;

    public PostsRepository(
        IHotFolderPrintWeb hotFolderPrintWeb, 
        IPartyPrintSettingsRepository partyPrintSettingsRepository, 
        IPrinterCapabilitiesRepository printerCapabilitiesRepository, 
        ILogger<IPostsRepository> logger
        )
    {
        _hotFolderPrintWeb = hotFolderPrintWeb;
      
        _partyPrintSettingsRepository = partyPrintSettingsRepository;
      
        _printerCapabilitiesRepository = printerCapabilitiesRepository;

        _logger = logger;
    }

    public async Task<bool> RequestListAsync()
    {
        try
        {
            // The connection ID tells the server which message connection should receive the list,
            // so without one nothing is requested.
            var connectionId = _hotFolderPrintWeb.Messages.GetConnectionId();
            
            var settings = await _partyPrintSettingsRepository.GetAsync();
            
            var printerCapabilities = _printerCapabilitiesRepository.GetPrinterCapabilities();

            // A Guid.Empty event or location counts as not configured.
            if (settings.AutoPrint &&
                printerCapabilities != null &&
                settings.EventId != Guid.Empty &&
                settings.LocationId != Guid.Empty &&
                !string.IsNullOrEmpty(connectionId))
            {
                await _hotFolderPrintWeb.Posts.RequestListAsync(
                    settings.EventId, 
                    settings.LocationId,
                    connectionId
                );
                
                return true;
            }
        }
        catch (Exception e)
        {
            _logger.LogError($"PostsRepository::GetPostsList() exception {e}");
        }

        return false;
    }
}
