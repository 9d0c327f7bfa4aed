using Microsoft.AspNetCore.SignalR.Client;
using HotFolderPrint.Web.Common.Messages;
using HotFolderPrint.Web.Common.ReadModels;

namespace HotFolderPrint.Web.Api.V3_0.Clients;

/// <summary>
/// Defines a SignalR messaging client.
/// </summary>
public sealed class MessagingClient
{
    private readonly IReconnectPolicy _reconnectPolicy;
    private readonly HubConnection? _connection;
    private EventHandler? _connected;

    /// <summary>
    /// Occurs when a node is activated. <see cref="NodeActivatedMessage"/>
    /// </summary>
    public event EventHandler<NodeActivatedMessage>? NodeActivated;
    
    /// <summary>
    /// Occurs when a node is deactivated. <see cref="NodeDeactivatedMessage"/>
    /// </summary>
    public event EventHandler<NodeDeactivatedMessage>? NodeDeactivated;
    
    /// <summary>
    /// Occurs when receiving device information. <see cref="DeviceInformationMessage"/>
    /// </summary>
    public event EventHandler<DeviceInformationMessage>? DeviceInformation;

    /// <summary>
    /// Occurs when receiving a print fulfillment message. <see cref="FulfillmentCreatedMessage"/>
    /// </summary>
    public event EventHandler<FulfillmentCreatedMessage>? FulfillmentCreated;
    
    /// <summary>
    /// Occurs when requested to print a QR code. <see cref="PrintQRCodeMessage"/>
    /// </summary>
    public event EventHandler<PrintQRCodeMessage>? PrintQRCode;
    
    /// <summary>
    /// Occurs when receiving a post result set. <see cref="List&lt;PostReadModel&gt;"/>
    /// </summary>
    public event EventHandler<List<PostReadModel>>? PostResultSet;
    
    /// <summary>
    /// Occurs when a post is created. <see cref="PostCreatedMessage"/>
    /// </summary>
    public event EventHandler<PostCreatedMessage>? PostCreated;
    
    /// <summary>
    /// Occurs when a post is deleted. <see cref="PostDeletedMessage"/>
    /// </summary>
    public event EventHandler<PostDeletedMessage>? PostDeleted;
    
    /// <summary>
    /// Occurs when a post is updated. <see cref="PostUpdatedMessage"/>
    /// </summary>
    public event EventHandler<PostUpdatedMessage>? PostUpdated;

    /// <summary>
    /// Initializes a new instance of the <see cref="MessagingClient"/>.
    /// </summary>
    /// <param name="connectionString">An Hot Folder Print Web API SignalR messaging connection string.</param>
    /// <param name="reconnectPolicy">The reconnect policy to recover from a SignalR connection failure.</param>
    public MessagingClient(string connectionString, IReconnectPolicy reconnectPolicy)
    {
        _reconnectPolicy = reconnectPolicy;
        _connection = new HubConnectionBuilder().WithUrl(connectionString).WithAutomaticReconnect(_reconnectPolicy).Build();

        _connection?.On<NodeActivatedMessage>("NodeActivated", msg => NodeActivated?.Invoke(this, msg));
        _connection?.On<NodeDeactivatedMessage>("NodeDeactivated", msg => NodeDeactivated?.Invoke(this, msg));
        _connection?.On<DeviceInformationMessage>("DeviceInformation", msg => DeviceInformation?.Invoke(this, msg));
        _connection?.On<FulfillmentCreatedMessage>("FulfillmentCreated", msg => FulfillmentCreated?.Invoke(this, msg));
        _connection?.On<PrintQRCodeMessage>("PrintQRCode", msg => PrintQRCode?.Invoke(this, msg));
        _connection?.On<List<PostReadModel>>("PostResultSet", msg => PostResultSet?.Invoke(this, msg));
        _connection?.On<PostCreatedMessage>("PostCreated", msg => PostCreated?.Invoke(this, msg));
        _connection?.On<PostDeletedMessage>("PostDeleted", msg => PostDeleted?.Invoke(this, msg));
        _connection?.On<PostUpdatedMessage>("PostUpdated", msg => PostUpdated?.Invoke(this, msg));
        
        if (_connection is not null)
        {
            _connection.Reconnected += Connection_Reconnected;
        }
    }

    /// <summary>
    /// Gets the connection id for the SignalR connection.
    /// </summary>
    public string? GetConnectionId()
        => _connection?.ConnectionId;

    /// <summary>
    /// Initializes the messaging client.
    /// </summary>
    /// <param name="connected">The handler invoked whenever the connection is established.</param>
    public async Task InitializeAsync(EventHandler connected)
    {
        _connected = connected;

        await EnsureConnectionEstablishedAsync();

        _connected?.Invoke(this, EventArgs.Empty);
    }
    
    /// <summary>
    /// Disconnects the SignalR messaging connection.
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
        catch (Exception) { /* Don't do anything about it. */ }
    }
    
    private async Task EnsureConnectionEstablishedAsync(RetryContext? retryContext = null)
    {
        try
        {
            await _connection?.StartAsync()!;
        }
        catch (Exception ex)
        {
            retryContext ??= new RetryContext { PreviousRetryCount = -1, ElapsedTime = TimeSpan.Zero, RetryReason = ex };
            var delay = _reconnectPolicy.ConnectionEstablishmentRetryDelay(retryContext);

            if (delay != null)
            {
                await Task.Delay((int)delay.Value.TotalMilliseconds);

                retryContext.PreviousRetryCount += 1;
                retryContext.ElapsedTime += delay.Value;
            }
            else
            {
                throw;
            }

            await EnsureConnectionEstablishedAsync(retryContext);
        }
    } 
    
    private Task Connection_Reconnected(string? connectionId)
    {
        _connected?.Invoke(this, EventArgs.Empty);
        return Task.CompletedTask;
    }
}
