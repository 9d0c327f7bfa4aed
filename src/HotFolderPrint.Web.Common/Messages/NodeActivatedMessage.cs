/*
 * Immutable message giving a node identifier and whether that node is activated.
 */
using System;

namespace HotFolderPrint.Web.Common.Messages;

public sealed class NodeActivatedMessage
{
    public NodeActivatedMessage(Guid nodeId, bool activated)
    {
        this.NodeId = nodeId;
        this.Activated = activated;
    }

    public Guid NodeId { get; }

    public bool Activated { get; }
}
