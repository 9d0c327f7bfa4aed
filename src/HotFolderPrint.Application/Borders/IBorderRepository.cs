/*
 * Storage contract for border groups: add, list by print size, select, unselect and delete.
 */
namespace HotFolderPrint.Application.Borders
{
    public interface IBorderRepository
    {
        Task AddAsync(BorderGroup borderGroup);
        Task<List<BorderGroup>> ListGroupsAsync(string printSize);
        Task SelectAsync(BorderGroup borderGroup);
        Task UnselectAsync(BorderGroup borderGroup);
        Task DeleteAsync(BorderGroup borderGroup);
    }
}
