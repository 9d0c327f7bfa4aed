/*
 * Registers this node with the server using the identifier from the party print settings. When the
 * server returns a node, the handler writes its node id, activation code and activation state back
 * into local settings through the mediator.
 */
using MediatR;
using HotFolderPrint.Application.PartyPrint.Settings;
using HotFolderPrint.Application.PartyPrint.Settings.UseCases;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace HotFolderPrint.Application.PartyPrint.Nodes.UseCases
{
    /// <summary>
    /// Command to auto-register this node with the server.
    /// </summary>
    public sealed class AutoRegisterNodeCommand : IRequest{}

    internal class AutoRegisterNodeCommandHandler(
        INodesRepository nodes,
        IPartyPrintSettingsRepository settings,
        IMediator mediator) : IRequestHandler<AutoRegisterNodeCommand>
    {
        private readonly INodesRepository _nodes = nodes;
        private readonly IPartyPrintSettingsRepository _settings = settings;
        private readonly IMediator _mediator = mediator;

        public async Task Handle(AutoRegisterNodeCommand request, CancellationToken cancellationToken)
        {
            var settings = await _settings.GetAsync();
            // The stored identifier is the only value sent for registration. Its content is
            // whatever the settings repository holds.
            var node = await _nodes.AutoRegisterAsync(settings.Identifier);

            // A null node leaves the settings untouched. Otherwise the enable flag and upload
            // folder are kept, and null codes or folders become empty strings. The event,
            // location, template and watermark selections are cleared and auto print is turned
            // off, so the registered node starts with no event.
            if (node != null)
            {
                // Update local settings with the server's node information
                await _mediator.Send(new UpdatePartyPrintSettingsCommand(
                    settings.PartyPrintEnable,
                    settings.UploadFolder ?? string.Empty,
                    node.NodeId,
                    node.ActivationCode ?? string.Empty,
                    node.Activated,
                    eventId: Guid.Empty,
                    eventName: string.Empty,
                    locationId: Guid.Empty,
                    templateId: Guid.Empty,
                    watermarkId: string.Empty,
                    autoPrint: false));
            }
        }
    }
}
