/*
 * Immutable message carrying only a deleted post's identifier, no read model.
 */
using System;

namespace HotFolderPrint.Web.Common.Messages;

public sealed class PostDeletedMessage
{
    public PostDeletedMessage(Guid postId)
    {
        this.PostId = postId;
    }

    public Guid PostId { get; }
}
