/*
 * Acts as the printer repository over the LitePrint service: it maps device printers, print sizes
 * and layouts into application models and pushes application settings back to the device. Printer
 * lists are read through a shared list cache, which is filled from the service on first use. Most
 * size queries read the service's current per-printer print sizes. GetAvailablePrintSizes may
 * reload them through GetPrintSizes when they disagree with the printers' online state.
 * Default-size choices scan the online printers' paper types in a fixed priority order.
 * SetPrinterSettings turns per-printer margin offsets and scale into adjusted image layouts before
 * sending them in one call.
 */
using HotFolderPrint.Application;
using HotFolderPrint.Application.PartialMattes;
using HotFolderPrint.Application.Print;
using HotFolderPrint.Application.Printers;
using HotFolderPrint.Application.Printers.Repositories;
using HotFolderPrint.Application.Printers.Settings;
using HotFolderPrint.Adapters.LitePrint.Printers;
using LitePrint;
using LitePrint.Models;
using PrintSize = LitePrint.PrintSize;

namespace HotFolderPrint.Adapters.LitePrint.Printers;

/// <summary>
/// Stateless apart from the injected cache; every query goes back to the LitePrint service or the
/// cache, so results reflect whatever the service currently holds.
/// </summary>
class PrintersRepository : IPrintersRepository
{
    /// <summary>
    /// Printers whose status code equals the offline status are treated as not present by the
    /// default-size and availability checks below.
    /// </summary>
    private const int PrinterNotFoundStatusCode = (int)PrinterStatus.STATUS_OFFLINE;

    private readonly ILitePrintService _litePrint;
    /// <summary>
    /// Shared printer list. An empty list means "not loaded yet", so GetPrinters refetches from the
    /// service whenever the cache is empty.
    /// </summary>
    private readonly IListCache<Printer> _cache;

    public PrintersRepository(ILitePrintService litePrint, IListCache<Printer> cache)
    {
        _litePrint = litePrint;
        _cache = cache;
    }

    /// <summary>
    /// The service is initialized before its configuration is loaded; other calls here assume both
    /// have run.
    /// </summary>
    public void Initialize()
    {
        _litePrint.Initialize();
        _litePrint.LoadConfiguration();
    }

    /// <summary>
    /// Lazily fills the cache. If the service reports no printers, the cache stays empty and the
    /// service is queried again on the next call.
    /// </summary>
    public List<Printer> GetPrinters()
    {
        if (_cache.Get().Count == 0)
        {
            var printers = _litePrint.GetPrinterInfo();
            _cache.Set(printers.Select(PrinterMapper.Map).ToList());
        }

        return _cache.Get();
    }

    /// <summary>
    /// Reads only the cache and does not trigger a load, so it returns null both for an unknown
    /// serial number and when GetPrinters has not yet filled the cache.
    /// </summary>
    public Printer? GetPrinter(string serialNumber)
    {
        return _cache.Get().FirstOrDefault(printer => printer.SerialNumber == serialNumber);
    }

    /// <summary>
    /// Builds one settings model per printer that currently reports print sizes. The same mapped
    /// partial-matte groups are shared by every printer type that supports them. All settings go to
    /// the service in a single call, so printers without sizes are simply absent from it.
    /// </summary>
    public void SetPrinterSettings(List<PrinterSettings> settings, List<PartialMatteGroup> partialMattes)
    {
        var printerSettings = new List<PrinterSettingsModel>();
        var mappedPartialMattes = PrinterMapper.Map(partialMattes);
        foreach (var setting in settings)
        {
            var devicePrintSizeModel = _litePrint.GetCurrentPrintSizes(setting.SerialNumber);
            // A printer with no size data cannot have its margins mapped to layouts, so it is
            // skipped rather than sent with empty settings.
            if (devicePrintSizeModel == null || !devicePrintSizeModel.PrintSizeModels.Any())
            {
                continue;
            }

            var printSizes = devicePrintSizeModel.PrintSizeModels.Select(x => x.PrintSize).ToList();
            var printerSetting = PrinterMapper.Map(setting, printSizes);
            // The printer type enum name is compared against the partial-matte type list. Other
            // types leave PartialMattes unset.
            if (IsPartialMatteAvailable(printerSetting.PrinterTypes.ToString()))
            {
                printerSetting.PartialMattes = mappedPartialMattes;
            }
            // Combines the stored margin adjustments with the device's base layouts. The result
            // can be null when no margin entry matches a device size.
            printerSetting.PrintLayouts = UpdatePrintSizeMargins(setting, devicePrintSizeModel.PrintSizeModels);

            printerSettings.Add(printerSetting);
        }
        _litePrint.SetPrinterSettings(printerSettings);
    }

    /// <summary>
    /// Returns every size the service knows, not just those loaded on a printer, ordered by
    /// PrintSizeComparer.
    /// </summary>
    public List<HotFolderPrint.Application.Printers.PrintSize> GetAllPrintSizes()
    {
        var printSizes = _litePrint.GetAllPrintSizes().Select(PrinterMapper.Map).ToList();

        printSizes.Sort(new PrintSizeComparer());

        return printSizes;
    }

    public List<HotFolderPrint.Application.Printers.PrintSize> GetTemplatePrintSizes()
    {
        // Templates exclude duplex and panoramic sizes; the remaining sizes are sorted the same
        // way as GetAllPrintSizes.
        var printSizes = _litePrint.GetAllPrintSizes().Where(x => !x.PrintSize.IsDuplex() && !x.PrintSize.IsPanoramic()).Select(PrinterMapper.Map).ToList();

        printSizes.Sort(new PrintSizeComparer());

        return printSizes;
    }

    /// <summary>
    /// Returns one entry per printer key in the current-size dictionary, carrying type name, serial
    /// number and mapped sizes. The result is empty when the service has nothing.
    /// </summary>
    public List<PrinterPrintSize> GetAvailablePrintSizes()
    {
        List<PrinterPrintSize> printerPrintSizes = new List<PrinterPrintSize>();
        var printSizes = _litePrint.GetCurrentPrintSizes();
        var hasPrinters = GetPrinters().Any(x => x.StatusCode != PrinterNotFoundStatusCode);
        // A reload is forced when the current sizes look inconsistent with printer status. Online
        // printers with no sizes trigger it, as do sizes with no online printer. For example, a
        // freshly connected printer with an empty size list triggers GetPrintSizes.
        if ((hasPrinters && (printSizes == null || !printSizes.Any())) ||
            (!hasPrinters && printSizes != null && printSizes.Any()))
        {
            // The freshly loaded sizes replace the current ones for this call; the result may
            // still be null, which the check below handles.
            printSizes = _litePrint.GetPrintSizes();
        }

        if (printSizes != null)
        {

            foreach (var printer in printSizes)
            {
                // The printer type is sent as its enum name so application code can compare it
                // with strings such as those in IsPartialMatteAvailable.
                printerPrintSizes.Add(new PrinterPrintSize(printer.Value.PrinterTypes.ToString(), printer.Value.SerialNumber, printer.Value.PrintSizeModels.Select(PrinterMapper.Map).ToList()));
            }
        }
        
        return printerPrintSizes;
    }

    public CropDefinition GetPrinterCroppingDefinition(string targetSize)
    {
        // Searches the sizes of all printers and takes the first model whose name matches. If two
        // printers define the same size with different image dimensions, dictionary order decides
        // which one wins.
        var imageProfileLayout = (_litePrint.GetCurrentPrintSizes() ?? new()).ToList()
            .SelectMany(x => x.Value.PrintSizeModels).FirstOrDefault(x => x.PrintSize == targetSize);

        // A zero-by-zero crop definition signals that the size is not loaded on any printer.
        return imageProfileLayout == null ? new CropDefinition(0, 0) : new CropDefinition(imageProfileLayout.ImageWidth, imageProfileLayout.ImageHeight);
    }

    public int GetPrinterTypeValue(string printerType)
    {
        // Parsing ignores case, so "ds620" and "DS620" both resolve. Unknown names yield 0.
        if(Enum.TryParse<PrinterTypes>(printerType, true, out PrinterTypes value))
        {
            return (int)value;
        }

        return 0;
    }

    /// <summary>
    /// Called only for its side effect on the service; the returned sizes are discarded.
    /// </summary>
    public void LoadPrinterSizes()
    {
        _litePrint.GetPrintSizes();
    }

    /// <summary>
    /// Checks online printers' paper types in a fixed priority order and returns the simplex size
    /// for the first match. For example, one A5 printer and one 4x6 printer yield s6x8, because A5
    /// is tested first. Enum.Parse throws if a printer's PaperTypeValue is not a PaperTypes name.
    /// </summary>
    public string GetSimplexDefaultPrintSize()
    {
        var printers = GetPrinters();
        printers = printers.Where(x => x.StatusCode != PrinterNotFoundStatusCode).ToList();
        if (printers.Any(x => (PaperTypes)Enum.Parse(typeof(PaperTypes), x.PaperTypeValue) == PaperTypes.CSP_A5))
        {
            return PrintSize.s6x8.ToString();
        }
        // Both the 4x6 and PC paper types map to s4x6. CSP_PCx2 also maps to s4x6 further down,
        // but only when no higher-priority paper is present.
        if (printers.Any(x => (PaperTypes)Enum.Parse(typeof(PaperTypes), x.PaperTypeValue) == PaperTypes.CSP_4x6 || (PaperTypes)Enum.Parse(typeof(PaperTypes), x.PaperTypeValue) == PaperTypes.CSP_PC))
        {
            return PrintSize.s4x6.ToString();
        }
        if (printers.Any(x => (PaperTypes)Enum.Parse(typeof(PaperTypes), x.PaperTypeValue) == PaperTypes.CSP_2L))
        {
            return PrintSize.s5x7.ToString();
        }
        if (printers.Any(x => (PaperTypes)Enum.Parse(typeof(PaperTypes), x.PaperTypeValue) == PaperTypes.CSP_Lx2))
        {
            return PrintSize.s3P5x5.ToString();
        }
        if (printers.Any(x => (PaperTypes)Enum.Parse(typeof(PaperTypes), x.PaperTypeValue) == PaperTypes.CSP_8X10))
        {
            return PrintSize.s8x10.ToString();
        }
        if (printers.Any(x => (PaperTypes)Enum.Parse(typeof(PaperTypes), x.PaperTypeValue) == PaperTypes.CSP_PCx2))
        {
            return PrintSize.s4x6.ToString();
        }
        if (printers.Any(x => (PaperTypes)Enum.Parse(typeof(PaperTypes), x.PaperTypeValue) == PaperTypes.CSP_4P5x6))
        {
            return PrintSize.s4P5x6.ToString();
        }
        if (printers.Any(x => (PaperTypes)Enum.Parse(typeof(PaperTypes), x.PaperTypeValue) == PaperTypes.CSP_8X12))
        {
            return PrintSize.s8x12.ToString();
        }
        if (printers.Any(x => (PaperTypes)Enum.Parse(typeof(PaperTypes), x.PaperTypeValue) == PaperTypes.CSP_8X6X2))
        {
            return PrintSize.s8x6_2.ToString();
        }
        if (printers.Any(x => (PaperTypes)Enum.Parse(typeof(PaperTypes), x.PaperTypeValue) == PaperTypes.CSP_A4FORMAT))
        {
            return PrintSize.sA4.ToString();
        }

        // An empty string means no online printer has a recognised paper type; callers must treat
        // it as "no default".
        return string.Empty;
    }

    /// <summary>
    /// Only the 8x12 and 8x6x2 paper types have a duplex default. 8x12 takes precedence when both
    /// are present.
    /// </summary>
    public string GetDuplexDefaultPrintSize()
    {
        var printers = GetPrinters();
        printers = printers.Where(x => x.StatusCode != PrinterNotFoundStatusCode).ToList();
        if (printers.Any(x => (PaperTypes) Enum.Parse(typeof(PaperTypes), x.PaperTypeValue) == PaperTypes.CSP_8X12))
        {
            return PrintSize.s8x12_Duplex.ToString();
        }
        if (printers.Any(x => (PaperTypes) Enum.Parse(typeof(PaperTypes), x.PaperTypeValue) == PaperTypes.CSP_8X6X2))
        {
            return PrintSize.s4x8_Duplex.ToString();
        }

        return string.Empty;
    }

    /// <summary>
    /// Template defaults group paper types into broader families than the simplex default. For
    /// example, A5 paper matches none of these checks and yields an empty string, whereas the
    /// simplex default gives s6x8.
    /// </summary>
    public string GetTemplateDefaultPrintSize()
    {
        var printers = GetPrinters();
        printers = printers.Where(x => x.StatusCode != PrinterNotFoundStatusCode).ToList();
        if (printers.Any(x => (PaperTypes) Enum.Parse(typeof(PaperTypes), x.PaperTypeValue) == PaperTypes.CSP_4x6 
                              || (PaperTypes)Enum.Parse(typeof(PaperTypes), x.PaperTypeValue) == PaperTypes.CSP_PC
                              || (PaperTypes)Enum.Parse(typeof(PaperTypes), x.PaperTypeValue) == PaperTypes.CSP_PCx2
                              || (PaperTypes)Enum.Parse(typeof(PaperTypes), x.PaperTypeValue) == PaperTypes.CSP_4P5x6))
        {
            return PrintSize.s4x6.ToString();
        }
        if (printers.Any(x => (PaperTypes) Enum.Parse(typeof(PaperTypes), x.PaperTypeValue) == PaperTypes.CSP_2L
                              || (PaperTypes) Enum.Parse(typeof(PaperTypes), x.PaperTypeValue) == PaperTypes.CSP_Lx2))
        {
            return PrintSize.s5x7.ToString();
        }
        if (printers.Any(x => (PaperTypes) Enum.Parse(typeof(PaperTypes), x.PaperTypeValue) == PaperTypes.CSP_8X10))
        {
            return PrintSize.s8x10.ToString();
        }
        // Both 8-inch-wide paper types use the s8x12 template, even though 8x6x2 paper defaults to
        // s8x6_2 for simplex.
        if (printers.Any(x => (PaperTypes) Enum.Parse(typeof(PaperTypes), x.PaperTypeValue) == PaperTypes.CSP_8X12
                              || (PaperTypes) Enum.Parse(typeof(PaperTypes), x.PaperTypeValue) == PaperTypes.CSP_8X6X2))
        {
            return PrintSize.s8x12.ToString();
        }
        if (printers.Any(x => (PaperTypes) Enum.Parse(typeof(PaperTypes), x.PaperTypeValue) == PaperTypes.CSP_A4FORMAT))
        {
            return PrintSize.sA4.ToString();
        }

        return string.Empty;
    }

    /// <summary>
    /// Merges the non-duplex sizes of every printer into one list of size names and sorts it with
    /// PrintSizeModelComparer. The list is empty when the service has no current sizes.
    /// </summary>
    public List<string> GetSimplexPrintSizes()
    {
        var allPrintSizes = new List<PrintSizeModel>();
        var printSizes = _litePrint.GetCurrentPrintSizes();
        if (printSizes != null)
        {
            foreach (var key in printSizes.Keys)
            {
                allPrintSizes.AddRange(printSizes[key].PrintSizeModels.Where(x => !x.PrintSize.IsDuplex()));
            }

            // When several printers share a size, DistinctBy keeps the first occurrence, so the
            // model that sorts is the one from the earliest dictionary key.
            allPrintSizes = allPrintSizes.DistinctBy(x => x.PrintSize).ToList();
            allPrintSizes.Sort(new PrintSizeModelComparer());

            return allPrintSizes.Select(x => x.PrintSize).ToList();
        }

        return new List<string>();
    }


    /// <summary>
    /// Mirrors GetSimplexPrintSizes but keeps only sizes that pass IsPhotoDuplex, which is a
    /// separate test from the IsDuplex filter used elsewhere.
    /// </summary>
    public List<string> GetDuplexPrintSizes()
    {
        var allPrintSizes = new List<PrintSizeModel>();
        var printSizes = _litePrint.GetCurrentPrintSizes();
        if (printSizes != null)
        {
            foreach (var key in printSizes.Keys)
            {
                allPrintSizes.AddRange(printSizes[key].PrintSizeModels.Where(x => x.PrintSize.IsPhotoDuplex()));
            }

            allPrintSizes = allPrintSizes.DistinctBy(x => x.PrintSize).ToList();
            allPrintSizes.Sort(new PrintSizeModelComparer());
            
            return allPrintSizes.Select(x => x.PrintSize).ToList();
        }

        return new List<string>();
    }

    /// <summary>
    /// Produces one entry per printer and size pair, without removing duplicates or sorting.
    /// SortDisplayPrintSizes sorts the list separately.
    /// </summary>
    public List<DisplayPrintSize> GetDisplayPrintSizes()
    {
        var allPrintSizes = new List<DisplayPrintSize>();
        var printSizes = _litePrint.GetCurrentPrintSizes();
        if (printSizes != null)
        {
            foreach (var key in printSizes.Keys)
            {
                allPrintSizes.AddRange(printSizes[key].PrintSizeModels.Select(printSizeModel => new DisplayPrintSize(printSizes[key].PrinterTypes.ToString(), printSizes[key].SerialNumber, printSizeModel.PrintSize)));
            }

            return allPrintSizes;
        }

        return new List<DisplayPrintSize>();
    }

    /// <summary>
    /// Sorts the caller's list in place, so the same list instance carries the new order.
    /// </summary>
    public void SortDisplayPrintSizes(List<DisplayPrintSize> displayPrintSizes)
    {
        displayPrintSizes.Sort(new DisplayPrintSizeComparer());
    }

    /// <summary>
    /// Goes through GetAvailablePrintSizes, so this check can trigger a size reload on the service.
    /// </summary>
    public bool IsDuplexAvailable()
    {
        return GetAvailablePrintSizes().Any(x => x.PrintSizes.Any(y=> y.Size.IsDuplex()));
    }

    public void SetMulticutTimeout(int multicutTimeout)
    {
        _litePrint.SetMultiCutTimeout(multicutTimeout);
    }

    /// <summary>
    /// Only QW410 reports decurl support; the comparison is case-sensitive against the enum name.
    /// </summary>
    public bool IsDecurlAvailable(string printerType)
    {
        return printerType == PrinterTypes.QW410.ToString();
    }

    /// <summary>
    /// Matches exact enum names, so the type string must come from PrinterTypes.ToString() as in
    /// SetPrinterSettings.
    /// </summary>
    public bool IsPartialMatteAvailable(string printerType)
    {
        return printerType switch
        {
            nameof(PrinterTypes.DS620) or nameof(PrinterTypes.DS820) or nameof(PrinterTypes.QW410) => true,
            _ => false
        };
    }

    /// <summary>
    /// Returns the calendar size name if any printer offers it, else an empty string.
    /// </summary>
    public string GetAvailableCalendarPrintSize()
    {
        if (GetAvailablePrintSizes().Any(x => x.PrintSizes.Any(y => y.Size == PrintSize.s8x10P5_Calendar.ToString())))
        {
            return PrintSize.s8x10P5_Calendar.ToString();
        }

        return string.Empty;
    }

    /// <summary>
    /// Each of the two photobook sizes is added independently, so the list may hold zero, one or
    /// both, in this fixed order.
    /// </summary>
    public List<string> GetAvailablePhotobookPrintSize()
    {
        List<string> printSizes = new List<string>();
        var allAvailablePrintSizes = GetAvailablePrintSizes();

        if (allAvailablePrintSizes.Any(x => x.PrintSizes.Any(y => y.Size == PrintSize.s8x10P5_Photobook.ToString())))
        {
            printSizes.Add(PrintSize.s8x10P5_Photobook.ToString());
        }
        if (allAvailablePrintSizes.Any(x => x.PrintSizes.Any(y => y.Size == PrintSize.s8x10P5_Duplex.ToString())))
        {
            printSizes.Add(PrintSize.s8x10P5_Duplex.ToString());
        }
        return printSizes;
    }

    /// <summary>
    /// Same pattern as the photobook check: the list holds whichever folded-card sizes any printer
    /// offers, 5x7 first.
    /// </summary>
    public List<string> GetAvailableFoldedCardPrintSize()
    {
        List<string> printSizes = new List<string>();
        var allAvailablePrintSizes = GetAvailablePrintSizes();

        if (allAvailablePrintSizes.Any(x => x.PrintSizes.Any(y => y.Size == PrintSize.s5x7_Folded.ToString())))
        {
            printSizes.Add(PrintSize.s5x7_Folded.ToString());
        }
        if (allAvailablePrintSizes.Any(x => x.PrintSizes.Any(y => y.Size == PrintSize.s6x8_Folded.ToString())))
        {
            printSizes.Add(PrintSize.s6x8_Folded.ToString());
        }
        return printSizes;
    }

    /// <summary>
    /// The list holds whichever trifold simplex sizes any printer offers, 8x10 before 8x12.
    /// </summary>
    public List<string> GetAvailableTrifoldSimplexPrintSize()
    {
        List<string> printSizes = new List<string>();
        var allAvailablePrintSizes = GetAvailablePrintSizes();

        if (allAvailablePrintSizes.Any(x => x.PrintSizes.Any(y => y.Size == PrintSize.s8x10_Trifold_Simplex.ToString())))
        {
            printSizes.Add(PrintSize.s8x10_Trifold_Simplex.ToString());
        }
        if (allAvailablePrintSizes.Any(x => x.PrintSizes.Any(y => y.Size == PrintSize.s8x12_Trifold_Simplex.ToString())))
        {
            printSizes.Add(PrintSize.s8x12_Trifold_Simplex.ToString());
        }
        return printSizes;
    }

    /// <summary>
    /// The list holds whichever trifold duplex sizes any printer offers, 8x10 before 8x12.
    /// </summary>
    public List<string> GetAvailableTrifoldDuplexPrintSize()
    {
        List<string> printSizes = new List<string>();
        var allAvailablePrintSizes = GetAvailablePrintSizes();

        if (allAvailablePrintSizes.Any(x => x.PrintSizes.Any(y => y.Size == PrintSize.s8x10_Trifold_Duplex.ToString())))
        {
            printSizes.Add(PrintSize.s8x10_Trifold_Duplex.ToString());
        }
        if (allAvailablePrintSizes.Any(x => x.PrintSizes.Any(y => y.Size == PrintSize.s8x12_Trifold_Duplex.ToString())))
        {
            printSizes.Add(PrintSize.s8x12_Trifold_Duplex.ToString());
        }
        return printSizes;
    }

    /// <summary>
    /// Maps a trifold simplex size to its duplex counterpart, but only when some printer offers
    /// that counterpart. Any other input, or a missing counterpart, yields an empty string.
    /// </summary>
    public string GetTrifoldDuplexPrintSize(string printSize)
    {
        var allPrintSizes = GetAvailablePrintSizes();
        if (printSize == PrintSize.s8x10_Trifold_Simplex.ToString())
        {
            if (allPrintSizes.Any(x => x.PrintSizes.Any(y => y.Size == PrintSize.s8x10_Trifold_Duplex.ToString())))
            {
                return PrintSize.s8x10_Trifold_Duplex.ToString();
            }
        }
        if (printSize == PrintSize.s8x12_Trifold_Simplex.ToString())
        {
            if (allPrintSizes.Any(x => x.PrintSizes.Any(y => y.Size == PrintSize.s8x12_Trifold_Duplex.ToString())))
            {
                return PrintSize.s8x12_Trifold_Duplex.ToString();
            }
        }

        return string.Empty;
    }

    /// <summary>
    /// High density is reported only for DS820.
    /// </summary>
    public bool IsHighDensityAvailable(string printerType)
    {
        return printerType switch
        {
            nameof(PrinterTypes.DS820) => true,
            _ => false
        };
    }

    /// <summary>
    /// Every printer type except QW410 reports high-quality support, including unknown type
    /// strings.
    /// </summary>
    public bool IsHighQualityAvailable(string printerType)
    {
        return printerType switch
        {
            nameof(PrinterTypes.QW410) => false,
            _ => true
        };
    }

    /// <summary>
    /// Reads one printer's sizes and exposes the front panel's image layout twice. The Display
    /// values are what callers adjust; the Original values keep the device baseline. Coordinates
    /// are truncated to int. The list is empty when the serial number has no size data.
    /// </summary>
    public List<PrintSizeMargins> GetPrintSizes(string serialNumber)
    {
        var printSizeMargins = new List<PrintSizeMargins>();
        var availableLayouts = _litePrint.GetCurrentPrintSizes(serialNumber);
        if (availableLayouts != null)
        {
            foreach (var printSizeModel in availableLayouts.PrintSizeModels)
            {
                printSizeMargins.Add(new PrintSizeMargins(printSizeModel.PrintSize)
                {
                    DisplayX = (int)printSizeModel.PrintPanelFront.PrintDefinition.ImageLayout.X,
                    DisplayY = (int)printSizeModel.PrintPanelFront.PrintDefinition.ImageLayout.Y,
                    DisplayWidth = (int)printSizeModel.PrintPanelFront.PrintDefinition.ImageLayout.Width,
                    DisplayHeight = (int)printSizeModel.PrintPanelFront.PrintDefinition.ImageLayout.Height,
                    OriginalX = (int)printSizeModel.PrintPanelFront.PrintDefinition.ImageLayout.X,
                    OriginalY = (int)printSizeModel.PrintPanelFront.PrintDefinition.ImageLayout.Y,
                    OriginalWidth = (int)printSizeModel.PrintPanelFront.PrintDefinition.ImageLayout.Width,
                    OriginalHeight = (int)printSizeModel.PrintPanelFront.PrintDefinition.ImageLayout.Height,
                    ImageWidth = printSizeModel.ImageWidth,
                    ImageHeight = printSizeModel.ImageHeight,
                    PrintWidth = printSizeModel.PrintPanelFront.PrintDefinition.PrintWidth,
                    PrintHeight = printSizeModel.PrintPanelFront.PrintDefinition.PrintHeight
                });
            }
        }

        return printSizeMargins;
    }

    /// <summary>
    /// Turns each stored margin entry into a print layout by offsetting and optionally scaling the
    /// device's front-panel image layout. Entries whose size the printer does not report are
    /// dropped.
    /// </summary>
    private List<PrintLayoutModel>? UpdatePrintSizeMargins(PrinterSettings printerSettings, List<PrintSizeModel> printSizeModels)
    {
        var printLayouts = new List<PrintLayoutModel>();
        foreach (var printSizeMargins in printerSettings.PrintSizeMargins)
        {
            var printSizeModel = printSizeModels.FirstOrDefault(x => x.PrintSize == printSizeMargins.PrintSize);
            if (printSizeModel != null)
            {
                SizeModel? imageLayoutRotated = null;
                SizeModel? imageLayoutFlipped = null;
                // Offsets shift the position only; width and height start from the device layout.
                var newImageLayout = new SizeModel()
                {
                    X = printSizeModel.PrintPanelFront.PrintDefinition.ImageLayout.X + printSizeMargins.XOffset,
                    Y = printSizeModel.PrintPanelFront.PrintDefinition.ImageLayout.Y + printSizeMargins.YOffset,
                    Width = printSizeModel.PrintPanelFront.PrintDefinition.ImageLayout.Width,
                    Height = printSizeModel.PrintPanelFront.PrintDefinition.ImageLayout.Height,
                };
                // Negative offsets are clamped so the image never starts before the panel's left
                // or top edge. The multicut layouts below are not clamped this way.
                if (newImageLayout.X < 0)
                {
                    newImageLayout.X = 0;
                }
                if(newImageLayout.Y < 0)
                {
                    newImageLayout.Y = 0;
                }
                // A non-zero Scale is added to one dimension and the other is recomputed from the
                // image aspect ratio; a negative Scale shrinks the image.
                if (printSizeMargins.Scale != 0 )
                {
                    // For a portrait image, width drives the scale. Example: ImageWidth 1200,
                    // ImageHeight 1800, X 10, width 1200, Scale 30, PrintWidth 1220. Width becomes
                    // 1230 and height 1845. Then 10 + 1230 > 1220, so the loop shrinks width to
                    // 1210 and height to 1815.
                    if (printSizeModel.ImageWidth < printSizeModel.ImageHeight) //keep aspect ratio using the width
                    {
                        newImageLayout.Width += printSizeMargins.Scale;
                        newImageLayout.Height = (int)((newImageLayout.Width * printSizeModel.ImageHeight) / printSizeModel.ImageWidth);
                        //validate if image fits in the canvas
                        while (newImageLayout.X + newImageLayout.Width > printSizeModel.PrintPanelFront.PrintDefinition.PrintWidth)
                        {
                            newImageLayout.Width--;
                            newImageLayout.Height =  (int)((newImageLayout.Width * printSizeModel.ImageHeight) / printSizeModel.ImageWidth);
                        }
                    }
                    else // keep aspect ratio using the height
                    {
                        // For landscape or square images, height drives the scale and the loop
                        // shrinks height until the image fits the print height.
                        newImageLayout.Height += printSizeMargins.Scale;
                        newImageLayout.Width = (int)((newImageLayout.Height * printSizeModel.ImageWidth) / printSizeModel.ImageHeight);
                        //validate if image fits in the canvas
                        while (newImageLayout.Y + newImageLayout.Height > printSizeModel.PrintPanelFront.PrintDefinition.PrintHeight)
                        {
                            newImageLayout.Height--;
                            newImageLayout.Width = (int)((newImageLayout.Height * printSizeModel.ImageWidth) / printSizeModel.ImageHeight);
                        }
                    }
                    //validate if image fits in the canvas
                    if (newImageLayout.X + newImageLayout.Width > printSizeModel.PrintPanelFront.PrintDefinition.PrintWidth)
                    {
                        newImageLayout.Width = printSizeModel.PrintPanelFront.PrintDefinition.PrintWidth - newImageLayout.X;
                    }
                    if (newImageLayout.Y + newImageLayout.Height > printSizeModel.PrintPanelFront.PrintDefinition.PrintHeight)
                    {
                        newImageLayout.Height = printSizeModel.PrintPanelFront.PrintDefinition.PrintHeight - newImageLayout.Y;
                    }
                }
                //validate multicut rotated image layout
                if (printSizeModel.PrintPanelFront.PrintDefinitionMultiCut?.ImageLayout != null)
                {
                    imageLayoutRotated = new SizeModel()
                    {
                        X = printSizeModel.PrintPanelFront.PrintDefinitionMultiCut.ImageLayout.X + printSizeMargins.XOffset,
                        Y = printSizeModel.PrintPanelFront.PrintDefinitionMultiCut.ImageLayout.Y + printSizeMargins.YOffset,
                        Width = newImageLayout.Width,
                        Height = newImageLayout.Height,
                    };
                }
                //validate multicut flipped image layout
                if (printSizeModel.PrintPanelFront.PrintDefinitionMultiCut2?.ImageLayout != null)
                {
                    // The second multicut layout is built the same way from
                    // PrintDefinitionMultiCut2. It is left null when the device defines none.
                    imageLayoutFlipped = new SizeModel()
                    {
                        X = printSizeModel.PrintPanelFront.PrintDefinitionMultiCut2.ImageLayout.X + printSizeMargins.XOffset,
                        Y = printSizeModel.PrintPanelFront.PrintDefinitionMultiCut2.ImageLayout.Y + printSizeMargins.YOffset,
                        Width = newImageLayout.Width,
                        Height = newImageLayout.Height,
                    };
                }

                printLayouts.Add(new PrintLayoutModel()
                {
                    PrintSize = printSizeModel.PrintSize,
                    ImageLayout = newImageLayout,
                    ImageLayoutMultiCut = imageLayoutRotated,
                    ImageLayoutMultiCut2 = imageLayoutFlipped
            });
            }
        }
        // Null rather than an empty list tells the settings model that this printer has no layout
        // overrides.
        return printLayouts.Count > 0 ? printLayouts : null;
    }

    /// <summary>
    /// Margins can be adjusted only for sizes that are neither duplex nor panoramic.
    /// </summary>
    public bool AllowAjustMarginsPrintSize(string printSize)
    {
        if(printSize.IsDuplex())
        {
            return false;
        }

        if(printSize.IsPanoramic())
        {
            return false;
        }

        return true;
    }
}
