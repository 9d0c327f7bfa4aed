/*
 * Wraps one SignalR hub connection: it is built from a URL with automatic reconnect driven by the
 * given policy, and each named hub message is raised again as a .NET event on this object.
 * InitializeAsync stores a connected callback, starts the connection, retries failed starts with
 * delays from the same policy, and then invokes the callback. After every automatic reconnect the
 * same callback runs again. Messages that arrive while an event has no subscriber are dropped by
 * the null-conditional invoke.
 */
using HotFolderPrint.Web.Common;
using HotFolderPrint.Web.Common.Messages;
using HotFolderPrint.Web.Common.ReadModels;

using Microsoft.AspNetCore.SignalR.Client;

namespace HotFolderPrint.Web.Api.Clients
{
    /// <summary>
    /// Reconnect timing comes from the IReconnectPolicy passed in, both for the first start and for
    /// later drops.
    /// </summary>
    public sealed class MessagingClient
    {
        //==============================================================================================================
        //  Fields
        //==============================================================================================================

        private readonly IReconnectPolicy _reconnectPolicy;

        /// <summary>
        /// Null until InitializeAsync runs; invoked after the first successful start and after
        /// every reconnect.
        /// </summary>
        private EventHandler? _connected;

        /// <summary>
        /// Built once in the constructor and never replaced, so the handlers registered there stay
        /// attached across reconnects.
        /// </summary>
        private readonly HubConnection? _connection;
        //==============================================================================================================
        //  Events
        //==============================================================================================================

        public event EventHandler<NodeActivatedMessage>? NodeActivated;
        public event EventHandler<NodeDeactivatedMessage>? NodeDeactivated;
        public event EventHandler<DeviceInformationMessage>? DeviceInformation;
        public event EventHandler<FulfillmentCreatedMessage>? FulfillmentCreated;
        public event EventHandler<PrintQRCodeMessage>? PrintQRCode;
        public event EventHandler<List<PostReadModel>>? PostResultSet;
        public event EventHandler<PostCreatedMessage>? PostCreated;
        public event EventHandler<PostDeletedMessage>? PostDeleted;
        public event EventHandler<PostUpdatedMessage>? PostUpdated;

        //==============================================================================================================
        //  Constructors
        //==============================================================================================================

        public MessagingClient(string connectionString, IReconnectPolicy reconnectPolicy)
        {
            _reconnectPolicy = reconnectPolicy;

            // The policy drives SignalR's automatic reconnects after a lost connection; a failed
            // first StartAsync is not covered by that, which is why
            // EnsureConnectionEstablishedAsync asks the same policy separately.
            _connection = new HubConnectionBuilder()
                .WithUrl(connectionString)
                .WithAutomaticReconnect(_reconnectPolicy)
                .Build();

            // Each hub method name maps to the event of the same name, raised with this client as
            // sender; a name must match the server's exactly or the message is never delivered.
            _connection?.On<NodeActivatedMessage>("NodeActivated", (msg) => { NodeActivated?.Invoke(this, msg); });
            _connection?.On<NodeDeactivatedMessage>("NodeDeactivated", (msg) => { NodeDeactivated?.Invoke(this, msg); });

            _connection?.On<DeviceInformationMessage>("DeviceInformation", (msg) => { DeviceInformation?.Invoke(this, msg); });

            _connection?.On<FulfillmentCreatedMessage>("FulfillmentCreated", (msg) => { FulfillmentCreated?.Invoke(this, msg); });

            _connection?.On<PrintQRCodeMessage>("PrintQRCode", (msg) => { PrintQRCode?.Invoke(this, msg); });

            // PostResultSet carries the bare list of posts rather than a message object.
            _connection?.On<List<PostReadModel>>("PostResultSet", m => { PostResultSet?.Invoke(this, m); });

            _connection?.On<PostCreatedMessage>("PostCreated", msg => { PostCreated?.Invoke(this, msg); });
            _connection?.On<PostDeletedMessage>("PostDeleted", msg => { PostDeleted?.Invoke(this, msg); });
            _connection?.On<PostUpdatedMessage>("PostUpdated", msg => { PostUpdated?.Invoke(this, msg); });

            if (_connection is not null)
            {
                // Reconnected fires once an automatic reconnect succeeds, which reruns the
                // connected callback.
                _connection.Reconnected += Connection_Reconnected;
            }
        }

        //==============================================================================================================
        //  Class Methods
        //==============================================================================================================

        public string? GetConnectionId() => _connection?.ConnectionId;

        /// <summary>
        /// Awaits until the connection starts or the policy gives up; in the latter case the
        /// exception propagates and the callback is not invoked.
        /// </summary>
        public async Task InitializeAsync(EventHandler connected)
        {
            _connected = connected;

            await EnsureConnectionEstablishedAsync();

            _connected?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Any exception from stopping is caught, so this method completes without throwing.
        /// </summary>
        public async Task DisconnectAsync()
        {
            try
            {
                if (_connection is not null)
                {
                    await _connection.StopAsync();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Tries StartAsync; on failure asks the policy for a delay, waits, updates the retry
        /// context and calls itself again. Example: the first failure creates a context with
        /// PreviousRetryCount -1; after a 2 s delay it becomes 0 with ElapsedTime 2 s, so the
        /// policy sees -1 on the first call and 0 on the second.
        /// </summary>
        private async Task EnsureConnectionEstablishedAsync(RetryContext? retryContext = null)
        {
            try
            {
                await (_connection?.StartAsync() ?? Task.CompletedTask);
            }
            catch (Exception exception)
            {
                // Created only on the first failure; because the context is reused, RetryReason
                // keeps that first exception on later attempts.
                retryContext ??= new RetryContext { PreviousRetryCount = -1, ElapsedTime = TimeSpan.Zero, RetryReason = exception };

                var delay = _reconnectPolicy.ConnectionEstablishmentRetryDelay(retryContext);

                if (delay is not null)
                {
                    // The int cast truncates the delay to whole milliseconds.
                    await Task.Delay((int)delay.Value.TotalMilliseconds);

                    // Count and elapsed time grow only after a delay was waited, so the next
                    // policy call sees the attempts made and the time spent.
                    retryContext.PreviousRetryCount += 1;
                    retryContext.ElapsedTime += delay.Value;
                }
                else
                {
                    // A null delay ends retrying: the current start exception is rethrown with its
                    // stack to the caller of InitializeAsync.
                    throw;
                }

                // Each failed attempt adds one nested await until a start succeeds or the policy
                // returns null.
                await EnsureConnectionEstablishedAsync(retryContext);
            }
        }

        /// <summary>
        /// Matches the Reconnected handler signature; the new connection id is not used here, but
        /// GetConnectionId reads it from the connection.
        /// </summary>
        private Task Connection_Reconnected(string? connectionId)
        {
            _connected?.Invoke(this, EventArgs.Empty);

            return Task.CompletedTask;
        }
    }
}
