using HotFolderPrint.Application.Borders;
using Microsoft.EntityFrameworkCore;

namespace HotFolderPrint.Adapters.Sqlite.Borders;

internal class BorderRepository : IBorderRepository
{
    private readonly HotFolderPrintDbContext _context;

    public BorderRepository(HotFolderPrintDbContext context)
    {
        _context = context;
    }

    public async Task AddAsync(BorderGroup borderGroup)
    {
        await _context.Borders.AddRangeAsync(BorderMapper.Map(borderGroup));
        await _context.SaveChangesAsync();
    }

    public async Task<List<BorderGroup>> ListGroupsAsync(string printSize)
    {
        return BorderMapper.Map(await _context.Borders.Where(x => x.Size == printSize).ToListAsync());
    }

    // one selected group per size
    public async Task SelectAsync(BorderGroup borderGroup)
    {
        await _context.Borders.Where(x => x.Size == borderGroup.Size)
            .ExecuteUpdateAsync(s => s.SetProperty(x => x.Selected, x => x.Name == borderGroup.Name));
    }

    public async Task UnselectAsync(BorderGroup borderGroup)
    {
        await Group(borderGroup).ExecuteUpdateAsync(s => s.SetProperty(x => x.Selected, false));
    }

    public async Task DeleteAsync(BorderGroup borderGroup)
    {
        await Group(borderGroup).ExecuteDeleteAsync();
    }

    private IQueryable<BorderEntity> Group(BorderGroup borderGroup) =>
        _context.Borders.Where(x => x.Size == borderGroup.Size && x.Name == borderGroup.Name);
}
