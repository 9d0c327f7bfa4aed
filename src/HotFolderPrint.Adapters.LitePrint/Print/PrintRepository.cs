/*
 * Submits print jobs to LitePrint and records each submitted PrintModel in the shared list cache,
 * which the print-event service later updates by Id. The batch Print works through hot-folder
 * files. It skips files already queued, already paired or locked, and reads the print size and an
 * optional device name from the folder path. It then pairs duplex fronts and backs, asks MediatR
 * for a border template and an archive directory, and finally caches and prints each job.
 * Single-model and test prints map and send one model directly, and SetMultiCutTimeout passes
 * straight through.
 */
using HotFolderPrint.Application;
using HotFolderPrint.Application.FileSystem;
using HotFolderPrint.Application.FileSystem.UseCases.Archive;
using HotFolderPrint.Application.Metrics.UseCases.Add;
using HotFolderPrint.Application.Printers.Repositories;
using HotFolderPrint.Application.Print;
using HotFolderPrint.Application.Print.UseCases.PrintBorder;
using HotFolderPrint.Application.Printers;
using HotFolderPrint.Application.Printers.Settings;
using HotFolderPrint.Application.Settings;
using LitePrint;
using MediatR;
using Microsoft.Extensions.Logging;
using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;

namespace HotFolderPrint.Adapters.LitePrint.Print;

internal class PrintRepository : IPrintRepository
{
    private readonly ILitePrintService _litePrintService;
    private readonly IPrinterSettingsRepository _printerSettingsRepository;
    private readonly IListCache<PrintModel> _cache;
    private readonly IFileSystemRepository _fileSystemRepository;
    private readonly IMediator _mediator;
    private readonly ILogger<IPrintRepository> _logger;

    public PrintRepository(
        ILitePrintService litePrintService,
        IPrinterSettingsRepository printerSettingsRepository,
        IListCache<PrintModel> cache,
        IFileSystemRepository fileSystemRepository,
        IMediator mediator,
        ILogger<IPrintRepository> logger)
    {
        _litePrintService = litePrintService;
        _printerSettingsRepository = printerSettingsRepository;
        _fileSystemRepository = fileSystemRepository;
        _mediator = mediator;
        _logger = logger;
        _cache = cache;
    }

    /// <summary>
    /// Maps and submits the model, then caches it under the same Id that LitePrint events carry.
    /// </summary>
    public void Print(PrintModel printModel)
    {
        _litePrintService.Print(PrintMapper.Map(printModel));
        _cache.Add(printModel);
    }

    /// <summary>
    /// imageFiles is both the loop source and the pool searched for duplex partners. duplexFiles
    /// remembers files already claimed as part of a pair in this call, so they are not printed
    /// again on their own.
    /// </summary>
    public async Task Print(List<string> imageFiles, ColorSettings settings)
    {
        var duplexFiles = new List<string>();
        foreach (var imageFile in imageFiles)
        {
            // A file counts as queued if any cached model uses it as front or back, so it stays
            // skipped until the event service removes that model.
            var isAddedToCache = _cache
                .Get()
                .Any(x => x.ImageFilename == imageFile || x.ImageFilenameBack == imageFile);

            if (isAddedToCache)
                continue;

            if (duplexFiles.Contains(imageFile))
                continue;

            //skip locked files
            if (_fileSystemRepository.IsFileLock(imageFile))
                continue;

            // For example, .../postcard4x6/Lobby/a.jpg splits into [..., "postcard4x6", "Lobby"],
            // which gives size postcard4x6 and device Lobby. Files with no size in their last two
            // folders are skipped without logging.
            var dirs = Path.GetDirectoryName(imageFile)?.Split(Path.DirectorySeparatorChar);
            if (GetPrintSize(dirs, out var printSize, out var deviceName))
            {
                string? serialNumber = null;
                if (!string.IsNullOrEmpty(deviceName))
                {
                    // The device folder name is matched against printer display names. If nothing
                    // matches, SerialNumber stays null.
                    var printerSettings = (await _printerSettingsRepository.GetAllPrinterSettingsAsync()).FirstOrDefault(x => x.DisplayName == deviceName);
                    if (printerSettings != null)
                    {
                        serialNumber = printerSettings.SerialNumber;
                    }
                }

                var imageFileFront = imageFile;
                string? imageFileBack = null;
                if (printSize.IsDuplex())
                {
                    // Postcards are duplex with a fixed back, the bundled blank image, which the
                    // event service never deletes.
                    if (printSize == global::LitePrint.PrintSize.postcard4x6.ToString() || printSize == global::LitePrint.PrintSize.postcard5x7.ToString())
                    {
                        imageFileBack = ResourceFileExt.GetResourceFileInfo("./Res/BlankImage.jpg").FullName;
                    }
                    else
                    {
                        // Other duplex sizes need a _front/_back partner in imageFiles, and
                        // without one the file is skipped in this call. Whichever half of the pair
                        // the loop meets first yields both names.
                        if (!GetDuplexFiles(imageFiles, imageFile, out imageFileFront, out imageFileBack))
                            continue;

                        duplexFiles.Add(imageFileFront);
                        duplexFiles.Add(imageFileBack);
                    }
                }

                // Each folder job gets a new GUID as its Id, one copy and the color settings
                // passed in.
                var printModel = new PrintModel(Guid.NewGuid().ToString(), printSize, imageFileFront)
                {
                    Copies = 1,
                    Brightness = settings.Brightness,
                    Contrast = settings.Contrast,
                    Saturation = settings.Saturation,
                    Red = settings.Red,
                    Green = settings.Green,
                    Blue = settings.Blue,
                    AutoColor = settings.AutoColor,
                    SerialNumber = serialNumber,
                    ImageFilenameBack = imageFileBack
                };

                // Template and archive directory are resolved before caching, so the cached model
                // already holds them when it is submitted.
                printModel.TemplateFilename = await _mediator.Send(new PrintBorderCommand(printSize, imageFileFront));
                printModel.ArchiveImageDirectory = await _mediator.Send(new ArchiveImageCommand(printSize, imageFileFront, imageFileBack));
                // Marks the files for deletion when the job finishes, which the event service acts
                // on.
                printModel.DeleteImage = true;
                printModel.Source = InputSource.Folder;
                // The model is cached before submitting, so it is already in the cache, with
                // DeleteImage set, when any event for its Id is handled.
                _cache.Add(printModel);
                _litePrintService.Print(PrintMapper.Map(printModel));
            }
        }
    }

    public void SetMultiCutTimeout(int multiCutTimeout)
    {
        _litePrintService.SetMultiCutTimeout(multiCutTimeout);
    }

    /// <summary>
    /// Looks for a PrintSize enum name in the last folder. Failing that, it looks in the
    /// second-to-last folder and treats the last folder as the device name. Parsing is
    /// case-sensitive, so Postcard4x6 does not match postcard4x6.
    /// </summary>
    private bool GetPrintSize(string[]? dirs, out string printSize, out string deviceName)
    {
        printSize = string.Empty;
        deviceName = string.Empty;

        if (dirs == null || dirs.Length == 0)
        {
            // When dirs is null or empty, return false
            return false;
        }

        int lastIndex = dirs.Length - 1;

        if (System.Enum.TryParse<global::LitePrint.PrintSize>(dirs[lastIndex], out var size))
        {
            // The last directory name is the print size
            printSize = size.ToString();
            return true;
        }

        // The lastIndex > 0 check guards dirs[lastIndex - 1] when the path has a single folder.
        if (lastIndex > 0 && System.Enum.TryParse<global::LitePrint.PrintSize>(dirs[lastIndex - 1], out size))
        {
            // The second-to-last directory name is the print size
            printSize = size.ToString();

            // The last directory name is the device name
            deviceName = dirs[lastIndex];
            return true;
        }

        return false;
    }

    /// <summary>
    /// The _front pattern is checked first, so a name containing both patterns is treated as a
    /// front. For example, /in/A/Card_Front.jpg is lowercased and _front is replaced, giving
    /// card_back. The first entry in imageFiles whose path contains card_back, ignoring case,
    /// becomes the back. If no partner is found it returns false and the caller skips the file.
    /// </summary>
    private bool GetDuplexFiles(List<string> imageFiles, string imageFilename, out string imageFilenameFront, out string imageFilenameBack)
    {
        string frontPattern = "_front";
        string backPattern = "_back";
        imageFilenameFront = "";
        imageFilenameBack = "";
        if (imageFilename.Contains(frontPattern, System.StringComparison.OrdinalIgnoreCase))
        {
            imageFilenameFront = imageFilename;
            var file = Path.GetFileNameWithoutExtension(imageFilename.ToLower().Replace(frontPattern, backPattern));
            file = imageFiles.FirstOrDefault(x => x.Contains(file, StringComparison.OrdinalIgnoreCase));
            if (file != null)
            {
                imageFilenameBack = file;
                return true;
            }

            return false;
        }

        if (imageFilename.Contains(backPattern, System.StringComparison.OrdinalIgnoreCase))
        {
            imageFilenameBack = imageFilename;
            var file = Path.GetFileNameWithoutExtension(imageFilename.ToLower().Replace(backPattern, frontPattern));
            file = imageFiles.FirstOrDefault(x => x.Contains(file, StringComparison.OrdinalIgnoreCase));
            if (file != null)
            {
                imageFilenameFront = file;
                return true;
            }

            return false;
        }

        return false;
    }

    /// <summary>
    /// Works like the single Print, but sets an explicit image layout taken from the display
    /// position and size in printSizeMargins.
    /// </summary>
    public void TestPrint(PrintModel printModel, PrintSizeMargins printSizeMargins)
    {
        var printJobModel = PrintMapper.Map(printModel);
        printJobModel.ImageLayout = new global::LitePrint.Models.SizeModel { X = printSizeMargins.DisplayX, Y = printSizeMargins.DisplayY, Width = printSizeMargins.DisplayWidth, Height = printSizeMargins.DisplayHeight };
        _litePrintService.Print(printJobModel);
        _cache.Add(printModel);
    }
}
