using HotFolderPrint.Application.PartialMattes;
using Microsoft.EntityFrameworkCore;

namespace HotFolderPrint.Adapters.Sqlite.PartialMattes;

internal class PartialMatteRepository(HotFolderPrintDbContext context) : IPartialMatteRepository
{
	private readonly HotFolderPrintDbContext _context = context;

	public async Task AddAsync(PartialMatteGroup partialMatteGroup)
	{
		await _context.PartialMattes.AddRangeAsync(PartialMatteMapper.Map(partialMatteGroup));
		await _context.SaveChangesAsync();
	}

	public async Task<List<PartialMatteGroup>> ListGroupsAsync(string printSize) =>
		PartialMatteMapper.Map(await _context.PartialMattes.Where(x => x.Size == printSize).ToListAsync());

	public async Task<List<PartialMatteGroup>> GetAllSelectedAsync() =>
		PartialMatteMapper.Map(await _context.PartialMattes.Where(x => x.Selected).ToListAsync());

	// one selected group per size
	public async Task SelectAsync(PartialMatteGroup partialMatteGroup) =>
		await _context.PartialMattes.Where(x => x.Size == partialMatteGroup.Size)
			.ExecuteUpdateAsync(s => s.SetProperty(x => x.Selected, x => x.Name == partialMatteGroup.Name));

	public async Task UnselectAsync(PartialMatteGroup partialMatteGroup) =>
		await Group(partialMatteGroup).ExecuteUpdateAsync(s => s.SetProperty(x => x.Selected, false));

	public async Task DeleteAsync(PartialMatteGroup partialMatteGroup) => await Group(partialMatteGroup).ExecuteDeleteAsync();

	private IQueryable<PartialMatteEntity> Group(PartialMatteGroup partialMatteGroup) =>
		_context.PartialMattes.Where(x => x.Size == partialMatteGroup.Size && x.Name == partialMatteGroup.Name);
}
