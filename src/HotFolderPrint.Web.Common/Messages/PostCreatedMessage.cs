/*
 * Immutable message wrapping the whole read model of a created post.
 */
using HotFolderPrint.Web.Common.ReadModels;

namespace HotFolderPrint.Web.Common.Messages;

public sealed class PostCreatedMessage
{
    public PostCreatedMessage(PostReadModel post)
    {
        this.Post = post;
    }

    public PostReadModel Post { get; }
}
