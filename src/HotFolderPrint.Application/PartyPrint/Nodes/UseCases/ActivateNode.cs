using MediatR;
using HotFolderPrint.Application.PartyPrint.Settings;
using HotFolderPrint.Application.PartyPrint.Settings.UseCases;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace HotFolderPrint.Application.PartyPrint.Nodes.UseCases
{
    /// <summary>
    /// Domain event raised when this node is activated.
    /// </summary>
    public sealed class NodeActivatedEvent(Guid nodeId) : INotification
    {
        public Guid NodeId { get; } = nodeId;
    }

    /// <summary>
    /// Handles the NodeActivatedEvent by updating local settings to reflect
    /// that this printer is now activated and ready to use.
    /// </summary>
    internal sealed class NodeActivatedEventHandler(
        IPartyPrintSettingsRepository settings,
        IMediator mediator) : INotificationHandler<NodeActivatedEvent>
    {
        /// <summary>
        /// The cancellation token is not passed to the settings read or to the update command.
        /// </summary>
        public async Task Handle(NodeActivatedEvent notification, CancellationToken cancellationToken)
        {
            var settingsModel = await settings.GetAsync();

            // Only update settings for the current node
            if (notification.NodeId == settingsModel.NodeId)
            {
                // Update settings to mark this node as activated
                await mediator.Send(new UpdatePartyPrintSettingsCommand(
                    notification.NodeId,
                    activationCode: string.Empty,
                    nodeActivated: true));
            }
        }
    }
}
