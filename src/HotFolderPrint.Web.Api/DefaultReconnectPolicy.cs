/*
 * Supplies SignalR retry delays that grow with elapsed time, with one schedule for the first
 * connection and another for reconnecting after a drop.
 */
using Microsoft.AspNetCore.SignalR.Client;

namespace HotFolderPrint.Web.Api;

internal sealed class DefaultReconnectPolicy : IReconnectPolicy
{
    /// <summary>
    /// Waits 1s while under 10s have elapsed, 5s under 30s, then 10s; it never returns null, so it
    /// never stops retrying.
    /// </summary>
    public TimeSpan? ConnectionEstablishmentRetryDelay(RetryContext retryContext)
    {
        if (retryContext.ElapsedTime < TimeSpan.FromSeconds(10))
        {
            return TimeSpan.FromSeconds(1);
        }
        else if (retryContext.ElapsedTime < TimeSpan.FromSeconds(30))
        {
            return TimeSpan.FromSeconds(5);
        }

        return TimeSpan.FromSeconds(10);
    }

    /// <summary>
    /// For example, at 45s elapsed it waits 10s, and from 60s on it waits 60s.
    /// </summary>
    public TimeSpan? NextRetryDelay(RetryContext retryContext)
    {
        if (retryContext.ElapsedTime < TimeSpan.FromSeconds(10))
        {
            return TimeSpan.FromSeconds(1);
        }
        else if (retryContext.ElapsedTime < TimeSpan.FromSeconds(60))
        {
            return TimeSpan.FromSeconds(10);
        }

        return TimeSpan.FromSeconds(60);
    }
}
