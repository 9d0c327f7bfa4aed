/*
 * Immutable message naming only the node identifier being deactivated.
 */
using System;

namespace HotFolderPrint.Web.Common.Messages;

public sealed class NodeDeactivatedMessage
{
    public NodeDeactivatedMessage(Guid nodeId)
    {
        this.NodeId = nodeId;
    }

    public Guid NodeId { get; }
}
