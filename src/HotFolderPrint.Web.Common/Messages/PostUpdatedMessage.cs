/*
 * Immutable message wrapping the post's read model after an update.
 */
using HotFolderPrint.Web.Common.ReadModels;

namespace HotFolderPrint.Web.Common.Messages;

public sealed class PostUpdatedMessage
{
    public PostUpdatedMessage(PostReadModel post)
    {
        this.Post = post;
    }

    public PostReadModel Post { get; }
}
