/*
 * Storage for partial matte groups, shaped like IBorderRepository, plus GetAllSelectedAsync, which
 * takes no print size.
 */
namespace HotFolderPrint.Application.PartialMattes
{
    public interface IPartialMatteRepository
    {
        Task AddAsync(PartialMatteGroup partialMatteGroup);
        Task<List<PartialMatteGroup>> ListGroupsAsync(string printSize);
        Task SelectAsync(PartialMatteGroup partialMatteGroup);
        Task UnselectAsync(PartialMatteGroup partialMatteGroup);
        Task DeleteAsync(PartialMatteGroup partialMatteGroup);
        Task<List<PartialMatteGroup>> GetAllSelectedAsync();
    }
}
