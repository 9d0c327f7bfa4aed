/*
 * Requests the post list, reporting success.
 */
namespace HotFolderPrint.Application.PartyPrint.Posts;

public interface IPostsRepository
{
    Task<bool> RequestListAsync();
}
