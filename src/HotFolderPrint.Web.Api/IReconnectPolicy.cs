/*
 * Extends SignalR's IRetryPolicy with a separate delay decision for the first connection start; a
 * null result makes MessagingClient stop retrying and rethrow.
 */
using Microsoft.AspNetCore.SignalR.Client;

namespace HotFolderPrint.Web.Api
{
    public interface IReconnectPolicy : IRetryPolicy
    {
        //==============================================================================================================
        //  Methods
        //==============================================================================================================

        TimeSpan? ConnectionEstablishmentRetryDelay(RetryContext context);
    }
}
