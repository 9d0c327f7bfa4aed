/*
 * Corrects stored data in two steps. It rewrites printer ICM paths that start with "./" so they
 * sit under the application's base path, and it replaces 8x8 logo partial-matte rows marked
 * landscape or portrait with one square row. Neither step matches the rows it produces, so
 * repeated calls make no further changes.
 */
using HotFolderPrint.Adapters.Sqlite.PartialMattes;
using HotFolderPrint.Application;
using HotFolderPrint.Application.Common;
using HotFolderPrint.Application.FileSystem;
using Microsoft.EntityFrameworkCore;
using System.IO;

namespace HotFolderPrint.Adapters.Sqlite;

internal class HotFolderPrintDbIntegrityService : IDatabaseIntegrityService
{
    private readonly HotFolderPrintDbContext _context;
    private readonly IFileSystemRepository _fileSystem;

    public HotFolderPrintDbIntegrityService(IFileSystemRepository fileSystem, HotFolderPrintDbContext context)
    {
        _context = context;
        _fileSystem = fileSystem;
    }

    public async Task EnsureIntegrityAsync()
    {
        var basePath = _fileSystem.BaseApplicationPath;

        // The interpolated base path is sent as a SQL parameter. SQLite's substr is 1-based, so
        // substr(IcmFile, 2) drops only the dot: with base "/opt/app", "./icc/a.icm" becomes
        // "/opt/app/icc/a.icm".
        await _context.Database
            .ExecuteSqlAsync($"""
                    
                UPDATE PrinterSettings
                SET IcmFile = {basePath ?? string.Empty} || substr(IcmFile, 2)
                WHERE IcmFile LIKE './%'
                """);

        var s8x8Square = await _context.PartialMattes
            .FromSqlRaw("""
                    
                    SELECT  * 
                    FROM    PartialMattes 
                    WHERE 
                        FilePath LIKE '%s8x8_dnplogo_h%' 
                    OR 
                        FilePath LIKE '%s8x8_dnplogo_v%'
                    """)
            .ToListAsync();

        // The wrong rows are removed even when the square image file is missing. In that case the
        // save only deletes them.
        if (s8x8Square.Count > 0)
        {
            _context.PartialMattes.RemoveRange(s8x8Square);

            var s8x8path = Path.Combine(_fileSystem.GetLocalDirectory("Res", "PartialMattes"), "s8x8_dnplogo_s.jpg");

            if (File.Exists(s8x8path))
            {
                await _context.PartialMattes.AddAsync(new PartialMatteEntity
                {
                    FilePath = new Uri(s8x8path),
                    Name = "dnplogo",
                    Orientation = ImageOrientation.Square.ToString(),
                    Selected = false,
                    Size = "s8x8",
                });
            }

            await _context.SaveChangesAsync();
        }
    }
}
