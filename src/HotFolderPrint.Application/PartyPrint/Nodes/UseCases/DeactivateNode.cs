using MediatR;
using HotFolderPrint.Application.PartyPrint.Settings;
using HotFolderPrint.Application.PartyPrint.Settings.UseCases;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace HotFolderPrint.Application.PartyPrint.Nodes.UseCases
{
    /// <summary>
    /// Domain event raised when this node is deactivated.
    /// </summary>
    public sealed class NodeDeactivatedEvent(Guid nodeId) : INotification
    {
        public Guid NodeId { get; } = nodeId;
    }

    /// <summary>
    /// Handles the NodeDeactivatedEvent by clearing local activation state and then
    /// attempting to auto-register the node again.
    /// </summary>
    internal sealed class NodeDeactivatedEventHandler(
        IPartyPrintSettingsRepository settings,
        IMediator mediator) : INotificationHandler<NodeDeactivatedEvent>
    {
        public async Task Handle(NodeDeactivatedEvent notification, CancellationToken cancellationToken)
        {
            // Events for other nodes leave the settings untouched and skip re-registration.
            var settingsModel = await settings.GetAsync();

            // Only update settings for the current node
            if (notification.NodeId == settingsModel.NodeId)
            {
                // Clear activation state locally
                await mediator.Send(new UpdatePartyPrintSettingsCommand(
                    Guid.Empty, // Clear node ID
                    string.Empty, // Clear activation code
                    false)); // Mark as not activated

                // Attempt to auto-register again
                await mediator.Send(new AutoRegisterNodeCommand());
            }
        }
    }
}
