/*
 * Fills the border and partial-matte tables from image files under the application's Res
 * directory, filling each table only while it is empty, so later runs leave the existing rows
 * alone. Each file name is read from its end: the last underscore segment gives the orientation,
 * the one before it the name, and the rest the size. Any exception is logged and swallowed, so a
 * failed seed does not stop the caller.
 */
using HotFolderPrint.Adapters.Sqlite.Borders;
using HotFolderPrint.Adapters.Sqlite.PartialMattes;
using HotFolderPrint.Application.Common;
using HotFolderPrint.Application.FileSystem;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using System.IO;

namespace HotFolderPrint.Adapters.Sqlite;

internal class HotFolderPrintDbContextSeeder : IDbContextSeeder
{
    private readonly IFileSystemRepository _fileSystem;
    private readonly ILogger<HotFolderPrintDbContextSeeder> _logger;
    private readonly HotFolderPrintDbContext _context;

    public HotFolderPrintDbContextSeeder(IFileSystemRepository fileSystem, HotFolderPrintDbContext context, ILogger<HotFolderPrintDbContextSeeder> logger)
    {
        _fileSystem = fileSystem;
        _context = context;
        _logger = logger;
    }

    public async Task SeedAsync()
    {
        try
        {
            // Each table is checked on its own, so a database that has borders but no mattes still
            // gets its mattes.
            var anyBorders = await _context.Borders.AnyAsync();

            if (!anyBorders)
            {
                await AddBorders();
            }
            
            var anyPartialMattes = await _context.PartialMattes.AnyAsync();

            if (!anyPartialMattes)
            {
                await AddPartialMattes();
            }
        }
        catch (Exception exception)
        {
            // Only the message is logged. Both steps share one try block, so a failure while
            // adding borders also skips the partial mattes.
            _logger.LogError("Error seeding database: " + exception.Message);
        }
    }

    private async Task AddBorders()
    {
        // Directory.GetFiles throws when a folder does not exist, and the catch in SeedAsync ends
        // the seed.
        var birthdayBorderPaths = Directory.GetFiles(_fileSystem.GetLocalDirectory("Res", "Borders", "Birthday"));
        var generalBorderPaths = Directory.GetFiles(_fileSystem.GetLocalDirectory("Res", "Borders", "General"));
        var weddingBorderPaths = Directory.GetFiles(_fileSystem.GetLocalDirectory("Res", "Borders", "Wedding"));

        var allBorderPaths = birthdayBorderPaths.Concat(generalBorderPaths).Concat(weddingBorderPaths);

        List<BorderEntity> entities = [];
        
        foreach (var path in allBorderPaths)
        {
            var fileName = Path.GetFileName(path);

            // For example, "8x10_birthday_h.png" splits to ["8x10","birthday","h.png"] and
            // reverses to ["h.png","birthday","8x10"]. The first item contains "h", so the
            // orientation is Landscape, the name is "birthday" and the size is "8x10". The check
            // covers the whole segment, extension included, and "h" is tested before "v".
            var rev = fileName.Split("_").Reverse();

            var orientation = ImageOrientation.Square;

            if (rev.First().Contains("h"))
            {
                orientation = ImageOrientation.Landscape;
            }
            else if (rev.First().Contains("v"))
            {
                orientation = ImageOrientation.Portrait;
            }

            // A file name with no underscore has no second segment, so First throws and the seed
            // ends in the catch.
            var name = rev.Skip(1).First();
            // The remaining segments are reversed back and joined again, so a size that contains
            // underscores survives: "a_b_logo_v.jpg" gives the size "a_b".
            var size = string.Join("_", rev.Skip(2).Reverse());

            var entity = new BorderEntity
            {
                Name = name,
                Size = size,
                Orientation = orientation.ToString(),
                FilePath = new Uri(path),
                Selected = false
            };
            
            entities.Add(entity);
        }

        // All rows are saved in one SaveChanges. Duplicate keys fail at tracking or at saving, and
        // then none of the borders are stored.
        await _context.Borders.AddRangeAsync(entities);
        await _context.SaveChangesAsync();
    }

    /// <summary>
    /// Uses the same file-name parsing as AddBorders on the single PartialMattes folder.
    /// </summary>
    private async Task AddPartialMattes()
    {
        var partialMattePaths = Directory.GetFiles(_fileSystem.GetLocalDirectory("Res", "PartialMattes"));

        List<PartialMatteEntity> entities = [];

        foreach (var path in partialMattePaths)
        {
            var fileName = Path.GetFileName(path);

            var rev = fileName.Split("_").Reverse();

            var orientation = ImageOrientation.Square;

            if (rev.First().Contains("h"))
            {
                orientation = ImageOrientation.Landscape;
            }
            else if (rev.First().Contains("v"))
            {
                orientation = ImageOrientation.Portrait;
            }

            var name = rev.Skip(1).First();
            var size = string.Join("_", rev.Skip(2).Reverse());

            var entity = new PartialMatteEntity
            {
                Name = name,
                Size = size,
                Orientation = orientation.ToString(),
                FilePath = new Uri(path),
                Selected = false
            };

            entities.Add(entity);
        }

        await _context.PartialMattes.AddRangeAsync(entities);
        await _context.SaveChangesAsync();
    }

    /// <summary>
    /// Removes the 8x8 logo matte rows whose path marks them as h or v and adds one Square row in
    /// their place. It saves only when such rows exist.
    /// </summary>
    private async Task RepairSquarePartialMattes(List<PartialMatteEntity> entities)
    {
        var partialMattes = await _context.PartialMattes
            .FromSqlRaw("SELECT * FROM PartialMattes WHERE FilePath LIKE '%s8x8_dnplogo_h%' OR FilePath LIKE '%s8x8_dnplogo_v%'")
            .ToListAsync();

        if (partialMattes.Any())
        {
            _context.PartialMattes.RemoveRange(partialMattes);

            await _context.PartialMattes.AddAsync(new PartialMatteEntity
            {
                FilePath = new Uri(Path.Combine(_fileSystem.GetLocalDirectory("Res", "PartialMattes"), "s8x8_dnplogo.jpg")),
                Name = "dnplogo",
                Orientation = ImageOrientation.Square.ToString(),
                Selected = false,
                Size = "s8x8",
            });

            await _context.SaveChangesAsync();
        }
    }
}
