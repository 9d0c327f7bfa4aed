/*
 * Discovers locally attached printers through a native processor interface, reads their status,
 * media and counters, and turns batches of print jobs into raw page buffers that it streams to one
 * printer. Print size tables loaded from two JSON resource files at construction decide which
 * print sizes each printer type and loaded paper can take. Print validates a batch against those
 * tables, loads and crops each job's images, and composes them onto canvases of the panel's print
 * size with colour profiles applied. It then hands the bytes to the simplex, duplex or panoramic
 * path. All native calls run under one static lock, and GetPrinters must run first because it
 * alone fills the device-to-printer-type cache that Print and the info methods read.
 */
using System.Runtime.InteropServices;
using IXVONO.Images;
using Dx.Runtime.Adapters;
using LitePrint.Models;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;

namespace LitePrint
{
    public class PrintSystemWindows : IPrintSystem
    {
        /// <summary>
        /// Static, so every instance shares it. Locked methods call each other while holding it
        /// (Print calls GetPrinterTypes, GetPaperType and WaitForFreeBuffer), which works because
        /// Monitor locks are re-entrant on the same thread. A running Print keeps status queries
        /// from other threads waiting until it returns, including its 500 ms buffer polls.
        /// </summary>
        private static readonly object _lockObject = new object();

        /// <summary>
        /// Print size table keyed by printer type, then paper type, read from
        /// PrintSizesWindows.json. It keeps its earlier value, null at first, when the file is
        /// absent.
        /// </summary>
        private Dictionary<PrinterTypes, Dictionary<PaperTypes, List<PrintSizeModel>>> _printSizeModels;
        /// <summary>
        /// Per paper type, the print size names preferred for it. GetPrintSizes uses these lists to
        /// keep a size on a device whose loaded paper prefers it and drop it from devices holding
        /// other paper.
        /// </summary>
        private Dictionary<PaperTypes, List<string>> _preferPrintSizes;

        /// <summary>
        /// Device index to printer type, written only by GetPrinters. Entries are added or
        /// overwritten but never removed, so GetPrinterTypes keeps answering for a device that has
        /// gone from a later enumeration.
        /// </summary>
        private Dictionary<int, PrinterTypes> _printerTypes = new Dictionary<int, PrinterTypes>();
        private readonly ApplyIcm _icmHelper;
        private readonly IImageService _imageService;
        private readonly ILogger _logger;
        private readonly IImageFactory _imageFactory;
        private INativeProcessorWindows _processor;
        private readonly IPrintPanoramicWindows _printPanoramic;
        /// <summary>
        /// Overcoat finish sent with the last simplex or duplex job. PrintSimplex compares the next
        /// job's finish with it to choose between waiting for one or two free printer buffers.
        /// </summary>
        private Overcoat _overcoatFinishType = Overcoat.Glossy;
        /// <summary>
        /// Media size used for the last job, compared in the same way as the overcoat finish. It
        /// starts at 0, so the first simplex job usually waits for two buffers.
        /// </summary>
        private int _mediaSize = 0;

        /// <summary>
        /// Loads the JSON tables before any dependency is stored, so the loaders can use no
        /// injected service. The ICM helper is built from the same image factory and logger that
        /// the class keeps.
        /// </summary>
        public PrintSystemWindows(IImageService imageService,
            INativeProcessorWindows processor,
            IPrintPanoramicWindows printPanoramic,
            ILogger<IPrintSystem> logger,
            IImageFactory imageFactory)
        {
            Initialize();
            _imageService = imageService;
            _imageFactory = imageFactory;
            _processor = processor;
            _printPanoramic = printPanoramic;
            _logger = logger;
            _icmHelper = new ApplyIcm(imageFactory, logger);
        }

        /// <summary>
        /// Public, but each loader reads its file only while its table is null or empty, so calling
        /// again after a successful load changes nothing.
        /// </summary>
        public void Initialize()
        {
            LoadPrintSizeModels();
            LoadPreferredPrintSizes();
        }

        /// <summary>
        /// Reads the size table once. If the resource file does not exist, the field keeps its
        /// earlier value and later lookups see an empty or null table.
        /// </summary>
        private void LoadPrintSizeModels()
        {
            if (_printSizeModels == null || _printSizeModels.Count == 0)
            {
                string printSizes = ResourceFileExt.GetResourceFilePath("./Res/PrintSizesWindows.json");
                if (System.IO.File.Exists(printSizes))
                {
                    // Dictionary keys in the JSON must be PrinterTypes and PaperTypes member names
                    // so they convert to the enum keys.
                    _printSizeModels = JsonConvert.DeserializeObject<Dictionary<PrinterTypes, Dictionary<PaperTypes, List<PrintSizeModel>>>>(
                        System.IO.File.ReadAllText(printSizes));
                }
            }
        }

        /// <summary>
        /// Same load-once rule as the size table, for the preferred size lists.
        /// </summary>
        private void LoadPreferredPrintSizes()
        {
            if (_preferPrintSizes == null || _preferPrintSizes.Count == 0)
            {
                string fileName = ResourceFileExt.GetResourceFilePath("./Res/PreferPrintSizes.json");
                if (System.IO.File.Exists(fileName))
                {
                    _preferPrintSizes =
                        JsonConvert.DeserializeObject<Dictionary<PaperTypes, List<string>>>(System.IO.File.ReadAllText(fileName));
                }
            }
        }

        #region UDST Info Methods

        /// <summary>
        /// Builds a snapshot of one device. Returns null when the device has no cached printer
        /// type, which means GetPrinters has not listed it. Otherwise it reads serial number,
        /// firmware version and colour data version as strings, then media class, paper, remaining
        /// media, life counter and status. Each string field stays unset when its native read
        /// returns zero or less.
        /// </summary>
        public PrinterInfoModel? GetPrinterInfo(int device)
        {
            lock (_lockObject)
            {
                var printerTypes = GetPrinterTypes(device);
                if (printerTypes != PrinterTypes.None)
                {
                    var res = new PrinterInfoModel();
                    res.DeviceId = device;
                    res.PrinterTypesValue = printerTypes;

                    // One 256-byte unmanaged buffer serves all three string reads. Each read
                    // overwrites it, and PtrToStringAnsi copies the text into a managed string
                    // before the next call.
                    IntPtr buffer = Marshal.AllocHGlobal(256);
                    if (_processor.NativeGetSerialNo(device, buffer) > 0)
                    {
                        res.SerialNumber = Marshal.PtrToStringAnsi(buffer);
                        if (!string.IsNullOrEmpty(res.SerialNumber))
                        {
                            // Carriage returns are removed and the serial is trimmed at both ends.
                            // The firmware version below instead turns each CR into a space and
                            // trims only the end.
                            res.SerialNumber = res.SerialNumber.Replace("\r", "").Trim();
                        }
                    }

                    if (_processor.NativeGetFirmwVersion(device, buffer) > 0)
                    {
                        res.FirmwareVersion = Marshal.PtrToStringAnsi(buffer);
                        if (!string.IsNullOrEmpty(res.FirmwareVersion))
                        {
                            res.FirmwareVersion = res.FirmwareVersion.Replace("\r", " ").TrimEnd();
                        }
                    }

                    if (_processor.NativeGetColorDataVersion(device, buffer) > 0)
                    {
                        res.ColorDataVersion = Marshal.PtrToStringAnsi(buffer);
                    }

                    res.MediaTypesValue = GetMediaType(device, printerTypes);
                    // The display media type is derived from both the printer type and the media
                    // class just read.
                    res.MediaType = printerTypes.GetMediaType(res.MediaTypesValue);

                    res.PaperTypesValue = GetPaperType(device);
                    // The paper enum name is turned into a display size string by the GetPaperSize
                    // extension. An unknown paper gives the name of PaperTypes.none.
                    res.PaperType = res.PaperTypesValue.ToString().GetPaperSize();

                    res.MediaRemaining = GetMediaCount(device, printerTypes);
                    res.LifeCounter = _processor.NativeGetCounterL(device);
                    res.Status = ConvertToPrinterStatus(_processor.NativeGetStatus(device));
                    res.PrinterType = printerTypes.ToString();

                    // For RX printers the display name depends on firmware. Five characters
                    // starting at index 7 are parsed for a major version: 2 or higher gives RX1HS,
                    // anything lower gives RX1. The firmware string must have at least 12
                    // characters for that Substring.
                    if (printerTypes == PrinterTypes.RX && !string.IsNullOrEmpty(res.FirmwareVersion))
                    {
                        int ver = res.FirmwareVersion.Substring(7, 5).GetMajorVersion();
                        if (ver >= 2)
                        {
                            res.PrinterType = "RX1HS";
                        }
                        else
                        {
                            res.PrinterType = "RX1";
                        }
                    }
                    else if (printerTypes == PrinterTypes.DIRS1)
                    {
                        res.PrinterType = "DI-RS1";
                    }

                    Marshal.FreeHGlobal(buffer);
                    return res;
                }
            }

            return null;
        }

        /// <summary>
        /// Re-enumerates all devices on every call, which also refreshes the type cache and
        /// reapplies the enumeration-time settings. Returns STATUS_OFFLINE when enumeration fails
        /// or the device is missing from it, and asks the device itself only when it is listed.
        /// </summary>
        public PrinterStatus GetPrinterStatus(int device)
        {
            lock (_lockObject)
            {
                var devs = GetPrinters();
                if (devs != null && devs.ContainsKey(device))
                {
                    return ConvertToPrinterStatus(_processor.NativeGetStatus(device));
                }
            }

            return PrinterStatus.STATUS_OFFLINE;
        }

        /// <summary>
        /// Skips enumeration and asks the device directly. WaitForFreeBuffer uses this in its
        /// polling loop, so each poll costs one native status call.
        /// </summary>
        public PrinterStatus GetPrinterStatusDirect(int device)
        {
            lock (_lockObject)
            {
                return ConvertToPrinterStatus(_processor.NativeGetStatus(device));
            }
        }

        /// <summary>
        /// Online means present in a fresh enumeration. A failed enumeration counts as offline.
        /// </summary>
        public bool IsDeviceOnline(int device)
        {
            lock (_lockObject)
            {
                var devs = GetPrinters();
                if (devs != null && devs.ContainsKey(device))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns 0 both for a device without a cached type and for a counter at or below the
        /// subtracted amount. Callers cannot tell these two cases apart.
        /// </summary>
        public int GetMediaRemaining(int device)
        {
            lock (_lockObject)
            {
                var printerTypes = GetPrinterTypes(device);
                if (printerTypes != PrinterTypes.None)
                {
                    return GetMediaCount(device, printerTypes);
                }
            }

            return 0;
        }

        #endregion

        /// <summary>
        /// Same read and cleanup as in GetPrinterInfo, but without checking that the device is
        /// known. An empty string means the native read returned zero or less.
        /// </summary>
        public string GetSerialNumber(int device)
        {
            var serialNumber = "";
            lock (_lockObject)
            {
                IntPtr buffer = Marshal.AllocHGlobal(256);
                if (_processor.NativeGetSerialNo(device, buffer) > 0)
                {
                    serialNumber = Marshal.PtrToStringAnsi(buffer);
                    if (!string.IsNullOrEmpty(serialNumber))
                    {
                        serialNumber = serialNumber.Replace("\r", "").Trim();
                    }
                }

                Marshal.FreeHGlobal(buffer);
                return serialNumber;
            }
        }

        /// <summary>
        /// PrinterTypes DS40, DS80 and RX return None without asking the device. For other types
        /// the media class string is parsed as an integer and mapped: 2 to PD, 3 to PP, 1004 to
        /// Metallic, 1023 to Silverpearl, and any other value to SD. A string that fails to parse
        /// leaves 0 and so also gives SD. None comes back only when the native read returns zero or
        /// less.
        /// </summary>
        public MediaTypes GetMediaType(int device, PrinterTypes printerTypes)
        {
            lock (_lockObject)
            {
                if (printerTypes == PrinterTypes.DS40 || printerTypes == PrinterTypes.DS80 ||
                    printerTypes == PrinterTypes.RX)
                {
                    return MediaTypes.None;
                }

                IntPtr buffer = Marshal.AllocHGlobal(256);
                if (_processor.NativeGetRfidMediaClass(device, buffer) > 0)
                {
                    int.TryParse(Marshal.PtrToStringAnsi(buffer), out int value);
                    Marshal.FreeHGlobal(buffer);
                    switch (value)
                    {
                        case 2:
                            return MediaTypes.PD;
                        case 3:
                            return MediaTypes.PP;
                        case 1004:
                            return MediaTypes.Metallic;
                        case 1023:
                            return MediaTypes.Silverpearl;
                        default:
                            return MediaTypes.SD;
                    }
                }

                Marshal.FreeHGlobal(buffer);
                //no media in the printer
                return MediaTypes.None;
            }
        }

        /// <summary>
        /// Returns the lot number exactly as the printer gives it, without trimming. An empty
        /// string means the native read returned zero or less.
        /// </summary>
        public string GetMediaLotNo(int device)
        {
            var lotNo = "";
            lock (_lockObject)
            {
                IntPtr buffer = Marshal.AllocHGlobal(256);
                if (_processor.NativeGetMediaLotNo(device, buffer) > 0)
                {
                    lotNo = Marshal.PtrToStringAnsi(buffer);
                }

                Marshal.FreeHGlobal(buffer);
                return lotNo;
            }
        }

        /// <summary>
        /// Builds, for each connected device, the print sizes it can make with the paper now
        /// loaded. Returns null when enumeration fails. The first pass records each device's
        /// printer and paper type and gathers the preferred lists of the paper types in use. The
        /// second pass walks the size table row for each device's pair and keeps or drops each
        /// size. Duplicate PrintSize names within one device are skipped.
        /// </summary>
        public Dictionary<int, DevicePrintSizeModel> GetPrintSizes()
        {
            lock (_lockObject)
            {
                var printers = GetPrinters();
                if (printers == null)
                {
                    return null;
                }

                var res = new Dictionary<int, DevicePrintSizeModel>();
                // Holds only paper types that are loaded in some device and have a preferred list.
                // Preferences of papers that no printer holds therefore never exclude a size.
                var checkImageCounts = new Dictionary<PaperTypes, List<string>>();
                // A one-entry inner dictionary per device, so the second pass can read printer
                // type and paper type as a key/value pair.
                var printerPaperTypes = new Dictionary<int, Dictionary<PrinterTypes, PaperTypes>>();
                foreach (var deviceId in printers.Keys)
                {
                    var paperType = GetPaperType(deviceId);
                    printerPaperTypes.Add(deviceId, new Dictionary<PrinterTypes, PaperTypes>());
                    printerPaperTypes[deviceId].Add(printers[deviceId], paperType);

                    if (!checkImageCounts.ContainsKey(paperType))
                    {
                        if (_preferPrintSizes != null && _preferPrintSizes.ContainsKey(paperType))
                        {
                            checkImageCounts.Add(paperType, _preferPrintSizes[paperType]);
                        }
                    }
                }

                foreach (var id in printerPaperTypes.Keys)
                {
                    foreach (var paperTypes in printerPaperTypes[id])
                    {
                        // A printer/paper pair missing from the size table contributes nothing,
                        // and that device gets no entry in the result.
                        if (_printSizeModels.ContainsKey(paperTypes.Key) &&
                            _printSizeModels[paperTypes.Key].ContainsKey(paperTypes.Value))
                        {
                            int deviceId = id;
                            foreach (var printSizeModel in _printSizeModels[paperTypes.Key][paperTypes.Value])
                            {
                                // The device entry is created on its first size, and its serial
                                // number is read from the printer at that moment. A device whose
                                // sizes are all excluded still ends up with an empty list.
                                if (!res.ContainsKey(deviceId))
                                {
                                    res.Add(deviceId, new DevicePrintSizeModel()
                                    {
                                        PrinterTypes = paperTypes.Key,
                                        SerialNumber = GetSerialNumber(deviceId),
                                        PrintSizeModels = new List<PrintSizeModel>()
                                    });
                                }

                                // Kept when the size is on the preferred list of this device's own
                                // paper.
                                if (checkImageCounts.ContainsKey(paperTypes.Value) &&
                                    checkImageCounts[paperTypes.Value].Contains(printSizeModel.PrintSize))
                                {
                                    if (!res[deviceId].PrintSizeModels.Any(x => x.PrintSize == printSizeModel.PrintSize))
                                    {
                                        res[deviceId].PrintSizeModels.Add(printSizeModel);
                                    }
                                }
                                else
                                {
                                    // A size that any other loaded paper prefers is excluded here.
                                    // Example: device 0 holds paper A, which prefers size X, and
                                    // device 1 holds paper B, whose table row also has X but does
                                    // not prefer it. X is kept for device 0 and dropped for device
                                    // 1.
                                    bool exclude = false;
                                    foreach (var key in checkImageCounts.Keys)
                                    {
                                        if (key != paperTypes.Value && checkImageCounts[key].Contains(printSizeModel.PrintSize))
                                        {
                                            exclude = true;
                                        }
                                    }

                                    // A size no loaded paper prefers is kept on every device whose
                                    // table row has it.
                                    if (!exclude && !res[deviceId].PrintSizeModels.Any(x => x.PrintSize == printSizeModel.PrintSize))
                                    {
                                        res[deviceId].PrintSizeModels.Add(printSizeModel);
                                    }
                                }
                            }
                        }
                    }
                }

                return res;
            }
        }

        /// <summary>
        /// Get all print sizes, use for composing the new print
        /// </summary>
        public List<PrintSizeModel> GetAllPrintSizes()
        {
            // Merges sizes across every printer and paper type, keeping the first model seen for
            // each PrintSize name and leaving out any name that contains an underscore. It takes
            // no lock and reads only the loaded table.
            var res = new List<PrintSizeModel>();
            foreach (var printerType in _printSizeModels.Keys)
            {
                foreach (var mediaType in _printSizeModels[printerType].Keys)
                {
                    var printSizeModels = _printSizeModels[printerType][mediaType].Where(x => !x.PrintSize.Contains("_")).ToList();
                    res.AddRange(printSizeModels.Where(printSizeModel =>
                        !res.Any(x => x.PrintSize == printSizeModel.PrintSize)));
                }
            }

            return res;
        }

        /// <summary>
        /// Prints a batch of jobs on one device and returns true once data has been handed to the
        /// printer. Validation failures mark every job Failed and return false: an uncached device,
        /// a printer type or paper not in the table, or a size not offered for that paper.
        /// PrinterType and PaperType are written onto each job before those checks, so failed jobs
        /// still carry them. Any exception disposes loaded images, marks all jobs Failed and
        /// returns false.
        /// </summary>
        public bool Print(int device, List<PrintJobModel> printJobModels, PrintLayoutModel printLayoutModel)
        {
            var res = false;
            lock (_lockObject)
            {
                try
                {
                    // First() throws on an empty list, and the catch turns that into false. The
                    // first job alone decides print size, layout, copies and finish for the whole
                    // batch.
                    var printJobModel = printJobModels.First();
                    _logger.LogInformation($"Print {printJobModel.Id}: {printJobModel.PrintSize}");

                    var printerTypes = GetPrinterTypes(device);
                    foreach (var model in printJobModels)
                    {
                        model.PrinterType = printerTypes.ToString();
                    }

                    if (printerTypes == PrinterTypes.None)
                    {
                        _logger.LogError("Printer is not connected");
                        UpdatePrintJobStatus(printJobModels, ImageStatus.Failed);
                        return false;
                    }

                    if (!_printSizeModels.ContainsKey(printerTypes))
                    {
                        _logger.LogError($"Unsupported printer {printerTypes}");
                        UpdatePrintJobStatus(printJobModels, ImageStatus.Failed);
                        return false;
                    }

                    // The paper loaded right now selects the table row. A code that GetPaperType
                    // does not map gives none, which fails the check below unless the table has a
                    // none row.
                    var paperType = GetPaperType(device);
                    var paperSize = paperType.ToString().GetPaperSize();
                    foreach (var model in printJobModels)
                    {
                        model.PaperType = paperSize;
                    }

                    if (!_printSizeModels[printerTypes].ContainsKey(paperType))
                    {
                        _logger.LogError($"Unsupported media type {paperType}");
                        UpdatePrintJobStatus(printJobModels, ImageStatus.Failed);
                        return false;
                    }

                    // Sizes are matched by name. The model is shared with the table, so it is
                    // cloned before a layout override to leave the table unchanged.
                    var printSizeModel = _printSizeModels[printerTypes][paperType].FirstOrDefault(x => x.PrintSize == printJobModel.PrintSize);
                    if (printSizeModel == null)
                    {
                        _logger.LogError($"Unsupported print size {printJobModel.PrintSize} for this media {paperType}");
                        UpdatePrintJobStatus(printJobModels, ImageStatus.Failed);
                        return false;
                    }

                    // A valid layout on the first job wins over one from printLayoutModel. Front
                    // and back panels both get the chosen layout.
                    if (printJobModel.ImageLayout.IsValid())
                    {
                        printSizeModel = printSizeModel.Clone();
                        printSizeModel.PrintPanelFront.PrintDefinition.ImageLayout = printJobModel.ImageLayout;
                        if (printSizeModel.PrintPanelBack != null)
                        {
                            printSizeModel.PrintPanelBack.PrintDefinition.ImageLayout = printJobModel.ImageLayout;
                        }
                    }
                    else if (printLayoutModel != null && printLayoutModel.ImageLayout.IsValid())
                    {
                        printSizeModel = printSizeModel.Clone();
                        printSizeModel.PrintPanelFront.PrintDefinition.ImageLayout = printLayoutModel.ImageLayout;
                        if (printSizeModel.PrintPanelBack != null)
                        {
                            printSizeModel.PrintPanelBack.PrintDefinition.ImageLayout = printLayoutModel.ImageLayout;
                        }
                    }

                    // Panoramic sizes send each job separately through the panoramic printer. The
                    // returned value reflects only the last job sent, and a job whose image fails
                    // to load is marked Failed and skipped.
                    if (printSizeModel.PrintSize.IsPanoramic())
                    {
                        // The media class is read once and passed to every panoramic job in the
                        // batch.
                        var mediaType = GetMediaType(device, printerTypes);
                        for (int i = 0; i < printJobModels.Count; i++)
                        {
                            var imageInfo = _imageService.GetImageInfo(printJobModels[i].ImageFilename);
                            // Portrait is judged from the source file's dimensions, before
                            // loading; a portrait image is turned 270 degrees after loading.
                            var isPortrait = imageInfo.Width < imageInfo.Height;

                            GetCropDimensions(printJobModels[i], printSizeModel, printSizeModel.PrintPanelFront, out int width,
                                out int height);
                            // LoadImage is given the front panel's crop dimensions. The last
                            // argument is false here and true only for the reversed trifold backs.
                            printJobModels[i].Image = printJobModels[i].LoadImage(_imageService, printJobModels[i].ImageFilename,
                                width, height, false);
                            if (printJobModels[i].Image != null)
                            {
                                if (isPortrait)
                                {
                                    printJobModels[i].Image.Rotate(270);
                                }

                                res = _printPanoramic.Print(device, printJobModels[i], printSizeModel, printerTypes, mediaType);
                            }
                            else
                            {
                                printJobModels[i].Status = ImageStatus.Failed;
                            }
                        }
                    }
                    else
                    {
                        // Duplex is decided from the print size name, and it changes both rotation
                        // of the fronts and the final send path.
                        bool isDuplex = printSizeModel.PrintSize.IsDuplex();

                        //Special requirement for the Photobook
                        if (printSizeModel.PrintSize == PrintSize.s8x10P5_Photobook.ToString())
                        {
                            //swap front and back images for duplex
                            for (int i = 0; i < printJobModels.Count; i++)
                            {
                                // The swap is made on the caller's job objects, so after Print
                                // returns each job's front and back filenames stay exchanged.
                                string tempSwap = printJobModels[i].ImageFilename;
                                printJobModels[i].ImageFilename = printJobModels[i].ImageFilenameBack;
                                printJobModels[i].ImageFilenameBack = tempSwap;
                            }
                        }

                        // In the general path these are keyed by job index. In the 2x6 path they
                        // are keyed by output sheet, 0 or 1. PrintSimplex pairs fronts and mattes
                        // by key.
                        var dataFronts = new Dictionary<int, byte[]>();
                        var dataPartialMattes = new Dictionary<int, byte[]>();

                        //Special requirement for 2x6
                        if (printSizeModel.PrintSize == PrintSize.s2x6.ToString())
                        {
                            // In the 2x6 path each loaded image becomes an oriented, resized
                            // strip, with its matte strip if any. CombinePrintImageData later
                            // stacks the strips onto a sheet.
                            List<IImage> images = new List<IImage>();
                            List<IImage> imagesPartialMattes = new List<IImage>();
                            for (int i = 0; i < printJobModels.Count; i++)
                            {
                                GetCropDimensions(printJobModels[i], printSizeModel, printSizeModel.PrintPanelFront, out int width,
                                    out int height);
                                printJobModels[i].Image = printJobModels[i].LoadImage(_imageService, printJobModels[i].ImageFilename, width,
                                    height, false);
                                if (printJobModels[i].Image != null)
                                {
                                    // The matte strip is built from the job's loaded image before
                                    // the front strip is made.
                                    var partialImage = GetPrintPartialMatteImage(printJobModels[i], printSizeModel);
                                    if (partialImage != null)
                                    {
                                        imagesPartialMattes.Add(partialImage);
                                    }

                                    images.Add(GetPrintImage(printJobModels[i], printJobModels[i].Image, printSizeModel, printSizeModel.PrintPanelFront, 
                                        printJobModels[i].IcmFile));
                                }
                                else
                                {
                                    printJobModels[i].Status = ImageStatus.Failed;
                                }
                            }

                            // Strip count decides the sheets. One strip is drawn twice on a sheet
                            // and two are stacked. With three or more, the first two go on sheet 0
                            // and the rest on sheet 1. Example: 3 strips give sheet 0 with strips
                            // 1 and 2, and sheet 1 with strip 3 drawn twice. Zero strips add
                            // nothing, and PrintSimplex then fails the batch.
                            int count = images.Count;
                            if (count == 1 || count == 2)
                            {
                                dataFronts.Add(0, CombinePrintImageData(printJobModel, images, printSizeModel.PrintPanelFront));
                                if (imagesPartialMattes.Any())
                                {
                                    dataPartialMattes.Add(0, CombinePrintImageData(printJobModel, imagesPartialMattes, printSizeModel.PrintPanelFront));
                                }
                            }
                            else if (count > 2)
                            {
                                dataFronts.Add(0, CombinePrintImageData(printJobModel, images.Take(2).ToList(), printSizeModel.PrintPanelFront));
                                dataFronts.Add(1, CombinePrintImageData(printJobModel, images.Skip(2).ToList(), printSizeModel.PrintPanelFront));
                                List<IImage> imagesPm = imagesPartialMattes.Take(2).ToList();
                                if (imagesPm.Any())
                                {
                                    dataPartialMattes.Add(0, CombinePrintImageData(printJobModel, imagesPm, printSizeModel.PrintPanelFront));
                                }

                                imagesPm = imagesPartialMattes.Skip(2).ToList();
                                if (imagesPm.Any())
                                {
                                    dataPartialMattes.Add(1, CombinePrintImageData(printJobModel, imagesPm, printSizeModel.PrintPanelFront));
                                }
                            }

                            foreach (var image in imagesPartialMattes)
                            {
                                image.Dispose();
                            }
                        }
                        else
                        {
                            // General path, per job: load the cropped front and build its matte
                            // data. Duplex sizes are then rotated by the file's orientation value
                            // before the front data is composed. A failed load stores null and
                            // marks the job Failed, but keeps its index.
                            for (int i = 0; i < printJobModels.Count; i++)
                            {
                                var imageInfo = _imageService.GetImageInfo(printJobModels[i].ImageFilename);
                                GetCropDimensions(printJobModels[i], printSizeModel, printSizeModel.PrintPanelFront, out int width,
                                    out int height);
                                printJobModels[i].Image = printJobModels[i].LoadImage(_imageService, printJobModels[i].ImageFilename, width,
                                    height, false);
                                if (printJobModels[i].Image != null)
                                {
                                    // Added for every loaded job, with a null value when the job
                                    // has no matte. PrintSimplex drops null matte entries.
                                    dataPartialMattes.Add(i, GetPrintPartialMatteData(printJobModels[i], printSizeModel));
                                    if (isDuplex)
                                    {
                                        // Only duplex sizes are rotated by the file's orientation
                                        // value. Simplex images rely on GetPrintImageData's own
                                        // width-versus-height check.
                                        _imageService.Rotate(printJobModels[i].Image, imageInfo.Orientation);
                                    }

                                    var data = GetPrintImageData(printJobModels[i], printJobModels[i].Image, printSizeModel, printSizeModel.PrintPanelFront, 
                                        ImageOrientation.Undefined, printJobModels[i].IcmFile);
                                    dataFronts.Add(i, data);
                                }
                                else
                                {
                                    // The null entry keeps front, matte and back entries aligned
                                    // by job index.
                                    dataFronts.Add(i, null);
                                    printJobModels[i].Status = ImageStatus.Failed;
                                }
                            }
                        }

                        if (!isDuplex)
                        {
                            res = PrintSimplex(device, printJobModels, printSizeModel, printerTypes, dataFronts, dataPartialMattes);
                        }
                        else
                        {
                            // Back data is keyed by job index like the fronts. PrintDuplex needs
                            // both entries for a job to print it.
                            var dataBacks = new Dictionary<int, byte[]>();
                            // Enum.Parse throws for a size name that is not a PrintSize member,
                            // and the catch then fails the whole batch.
                            PrintSize printSize = (PrintSize)Enum.Parse(typeof(PrintSize), printJobModel.PrintSize);

                            // 8x10 & 8x12 dimensions are compatible with Trifold, but these printSize's use the back panel
                            // to print the second panel of a trifold in reverse, 
                            // so we flip the back images on load
                            bool reverseDirection = false;
                            if (printSize == PrintSize.s8x10_Trifold_Simplex || printSize == PrintSize.s8x12_Trifold_Simplex)
                            {
                                reverseDirection = true;
                            }

                            for (int i = 0; i < printJobModels.Count; i++)
                            {
                                // A job without a back file gets a null back entry, so PrintDuplex
                                // marks it Failed even when its front loaded.
                                if (string.IsNullOrEmpty(printJobModels[i].ImageFilenameBack))
                                {
                                    dataBacks.Add(i, null);
                                    continue;
                                }

                                var imageInfo = _imageService.GetImageInfo(printJobModels[i].ImageFilenameBack);
                                GetCropDimensions(printJobModels[i], printSizeModel, printSizeModel.PrintPanelBack, out int width,
                                    out int height);
                                // Backs use the back panel's crop dimensions. The trifold flag is
                                // passed to LoadImage so those backs load reversed.
                                printJobModels[i].ImageBack = printJobModels[i].LoadImage(_imageService, printJobModels[i].ImageFilenameBack,
                                    width, height, reverseDirection);
                                if (printJobModels[i].ImageBack != null)
                                {
                                    _imageService.Rotate(printJobModels[i].ImageBack, imageInfo.Orientation);
                                    // Orientation is taken from the rotated back image and passed
                                    // on. GetPrintImageData applies the panel's extra rotation
                                    // only when it matches the panel's orientation.
                                    ImageOrientation orientation = printJobModels[i].ImageBack.Width > printJobModels[i].ImageBack.Height
                                        ? ImageOrientation.Landscape
                                        : ImageOrientation.Portrait;
                                    var dataBack = GetPrintImageData(printJobModels[i], printJobModels[i].ImageBack, printSizeModel, printSizeModel.PrintPanelBack, 
                                        orientation, printJobModels[i].IcmFile);
                                    dataBacks.Add(i, dataBack);
                                }
                                else
                                {
                                    dataBacks.Add(i, null);
                                }


                            }

                            res = PrintDuplex(device, printJobModels, printSizeModel, printerTypes, dataFronts, dataBacks);
                        }
                    }

                    // Images are disposed after their byte buffers have been sent, on success and
                    // on the early-out paths inside the try that return after loading.
                    foreach (var printJob in printJobModels)
                    {
                        printJob?.Image?.Dispose();
                        printJob?.ImageBack?.Dispose();
                    }
                }
                catch (Exception ex)
                {
                    // Images loaded before the exception are disposed here, and the batch is
                    // failed as a whole.
                    _logger.LogError($"PrintSystemWindows:Print() exception {ex}");
                    foreach (var printJob in printJobModels)
                    {
                        printJob?.Image?.Dispose();
                        printJob?.ImageBack?.Dispose();
                    }

                    UpdatePrintJobStatus(printJobModels, ImageStatus.Failed);
                    return false;
                }

                // Forces a full blocking collection while the lock is still held. It runs only on
                // paths that reach the end of the try, not on early returns or the catch.
                GC.Collect(2);

                return res;
            }
        }

        //Use the printDefinition to calculate the number of images to be composed
        public int GetMulticutImageCount(PrintSizeModel printSizeModel)
        {
            // When the base definition states ImagesRequired, a first multicut definition's count
            // overrides it. Otherwise the count follows from which multicut definitions exist: 3
            // with a second one, 2 with a first, else 1. Example: ImagesRequired 0 with only
            // PrintDefinitionMultiCut set gives 2.
            if (printSizeModel.PrintPanelFront.PrintDefinition.ImagesRequired > 0)
            {
                if (printSizeModel.PrintPanelFront.PrintDefinitionMultiCut != null)
                {
                    return printSizeModel.PrintPanelFront.PrintDefinitionMultiCut.ImagesRequired;
                }

                return printSizeModel.PrintPanelFront.PrintDefinition.ImagesRequired;
            }

            if (printSizeModel.PrintPanelFront.PrintDefinitionMultiCut2 != null)
            {
                return 3;
            }

            if (printSizeModel.PrintPanelFront.PrintDefinitionMultiCut != null)
            {
                return 2;
            }

            return 1;
        }

        /// <summary>
        /// With skipUpdatFailed set, jobs already marked Failed keep that status. The success paths
        /// use this to mark only the jobs that got through as SentToPrinter.
        /// </summary>
        public void UpdatePrintJobStatus(List<PrintJobModel> printJobModels, ImageStatus status, bool skipUpdatFailed = false)
        {
            foreach (var printJob in printJobModels)
            {
                if (skipUpdatFailed && printJob.Status == ImageStatus.Failed)
                {
                    continue;
                }

                printJob.Status = status;
            }
        }

        /// <summary>
        /// Takes the panel's layout box, exact or normal per the job flag, and swaps width and
        /// height when its shape disagrees with the size's image shape. Example: size 1800x1200
        /// with layout 1200x1800 gives width 1800 and height 1200. A square size never swaps.
        /// </summary>
        private void GetCropDimensions(PrintJobModel printJobModel, PrintSizeModel printSizeModel, PrintPanelModel printPanelModel, out int width, out int height)
        {
            var imageLayout = GetImageLayout(printJobModel, printPanelModel);
            width = (int)imageLayout.Width;
            height = (int)imageLayout.Height;

            //check for orientation mismatch
            if ((printSizeModel.ImageWidth > printSizeModel.ImageHeight && width < height) ||
                (printSizeModel.ImageWidth < printSizeModel.ImageHeight && width > height))
            {
                width = (int)imageLayout.Height;
                height = (int)imageLayout.Width;
            }
        }

        /// <summary>
        /// Gathers non-null fronts in key order with the matte buffer of the same key. A matte
        /// whose front is null is dropped. Fails the batch when no front is left.
        /// </summary>
        private bool PrintSimplex(int device, List<PrintJobModel> printJobModels, PrintSizeModel printSizeModel, PrinterTypes printerTypes,
            Dictionary<int, byte[]> imageFronts, Dictionary<int, byte[]> imagePartialMattes)
        {
            var firstJob = printJobModels.First();
            List<byte[]> dataFronts = new List<byte[]>();
            List<byte[]> dataPartialMattes = new List<byte[]>();
            foreach (var imageIndex in imageFronts.Keys)
            {
                if (imageFronts.ContainsKey(imageIndex) && imageFronts[imageIndex] != null)
                {
                    dataFronts.Add(imageFronts[imageIndex]);
                    if (imagePartialMattes.ContainsKey(imageIndex) && imagePartialMattes[imageIndex] != null)
                    {
                        dataPartialMattes.Add(imagePartialMattes[imageIndex]);
                    }
                }
            }

            if (!dataFronts.Any())
            {
                UpdatePrintJobStatus(printJobModels, ImageStatus.Failed);
                return false;
            }

            // The media for the buffers at hand sets the state compared with the previous job. A
            // change of overcoat finish or media size makes it wait for two free buffers instead
            // of one.
            int imageCount = GetSimplexMedia(dataFronts.Count, printSizeModel, out int mediaFront);
            int repeat = 1;
            if (firstJob.OvercoatFinishType != _overcoatFinishType || mediaFront != _mediaSize)
            {
                repeat = 2;
            }

            // Recorded before sending, so the next job compares against this one even if sending
            // fails.
            _overcoatFinishType = firstJob.OvercoatFinishType;
            _mediaSize = mediaFront;

            if (!WaitForFreeBuffer(device, repeat))
            {
                UpdatePrintJobStatus(printJobModels, ImageStatus.Failed);
                return false;
            }

            // Multi-copy path for sizes that fit more than one image per sheet: copies are packed
            // onto multicut media. Example, a 3-up size with 7 copies: GetSimplexMedia gives 3, so
            // 2 sheets go out with the data sent 3 times each, then 1 leftover copy on single
            // media. If the type and ribbon check passes, one copy first goes out alone and the
            // rest drop to 6, which is 2 sheets with no leftover.
            if (firstJob.Copies > 1 && GetMulticutImageCount(printSizeModel) > 1)
            {
                int copies = firstJob.Copies;
                // Only PrinterTypes DS620 and DS820 with an odd high media counter take the single
                // first copy.
                if ((printerTypes == PrinterTypes.DS620 || printerTypes == PrinterTypes.DS820) && IsUnusedRibbon(device))
                {
                    imageCount = GetSimplexMedia(1, printSizeModel, out mediaFront);
                    SendSimplex(device, firstJob, printSizeModel, printerTypes, dataFronts, dataPartialMattes, mediaFront, 1, imageCount);
                    copies--;
                }

                imageCount = GetSimplexMedia(copies, printSizeModel, out mediaFront);
                // imageCount is 1, 2 or 3 from GetSimplexMedia, so the division and remainder are
                // always defined.
                int excess = copies % imageCount;
                copies = copies / imageCount;
                if (copies > 0 && WaitForFreeBuffer(device, 1))
                {
                    // Each send group first waits for one free buffer. If that wait sees a printer
                    // error, the group is skipped.
                    SendSimplex(device, firstJob, printSizeModel, printerTypes, dataFronts, dataPartialMattes, mediaFront, copies, imageCount);
                }

                if (excess > 0 && WaitForFreeBuffer(device, 1))
                {
                    imageCount = GetSimplexMedia(excess, printSizeModel, out mediaFront);
                    SendSimplex(device, firstJob, printSizeModel, printerTypes, dataFronts, dataPartialMattes, mediaFront, 1, imageCount);
                }
            }
            else
            {
                // One copy, or a size that is not multi-image: the data is sent once. The copy
                // count goes to the printer as the quantity, and the media was chosen from the
                // buffer count. Example: two jobs on a 2-up size share one multicut sheet, printed
                // Copies times.
                SendSimplex(device, firstJob, printSizeModel, printerTypes, dataFronts, dataPartialMattes, mediaFront, firstJob.Copies, 1);
            }

            // Jobs that SendImageData marked Failed keep that status. The method returns true
            // regardless.
            UpdatePrintJobStatus(printJobModels, ImageStatus.SentToPrinter, true);
            return true;
        }

        /// <summary>
        /// Configures the printer, sets quantity and media size, then sends the buffer list repeat
        /// times. Copies are not looped here; the count goes to NativeSetPQTY. With matte data, all
        /// matte buffers are sent first, repeat times, then all fronts, straight to the native
        /// call. Without matte data, each buffer waits for a free printer buffer through
        /// SendImageData.
        /// </summary>
        private void SendSimplex(int device, PrintJobModel printJobModel, PrintSizeModel printSizeModel,
            PrinterTypes printerTypes, List<byte[]> dataFronts, List<byte[]> dataPartialMattes, int mediaFront, int copies, int repeat)
        {
            SetupPrinter(device, printerTypes, printJobModel, printSizeModel);
            _processor.NativeSetPQTY(device, copies);
            _processor.NativeSetMediaSize(device, mediaFront);

            // High quality sends twice the definition's print height, matching the canvases that
            // were stretched to double height.
            int printHeight = printJobModel.HighQuality ? printSizeModel.PrintPanelFront.PrintDefinition.PrintHeight * 2 : printSizeModel.PrintPanelFront.PrintDefinition.PrintHeight;

            if (dataPartialMattes.Any())
            {
                for (int i = 0; i < repeat; i++)
                {
                    foreach (var data in dataPartialMattes)
                    {
                        _processor.NativeSendImageData(device, data, 0, 0,
                            printSizeModel.PrintPanelFront.PrintDefinition.PrintWidth, printHeight);
                    }
                }

                for (int i = 0; i < repeat; i++)
                {
                    foreach (var data in dataFronts)
                    {
                        _processor.NativeSendImageData(device, data, 0, 0,
                            printSizeModel.PrintPanelFront.PrintDefinition.PrintWidth, printHeight);
                    }
                }
            }
            else
            {
                for (int i = 0; i < repeat; i++)
                {
                    SendImageData(device, printJobModel, dataFronts, printSizeModel.PrintPanelFront.PrintDefinition.PrintWidth, printHeight);
                }
            }
           
            _logger.LogInformation($"Sent {printJobModel.Id} ({copies}): {printJobModel.PrintSize} ({mediaFront})");
        }

        /// <summary>
        /// Check the image count and determine the media
        /// </summary>
        private int GetSimplexMedia(int imageCount, PrintSizeModel printSizeModel, out int mediaFront)
        {
            // Uses the base media and 1 unless the needed multicut definition exists. Example: 2
            // images with only PrintDefinitionMultiCut give 2 and its media size. 4 images with
            // PrintDefinitionMultiCut2 give 3. 2 images with only PrintDefinitionMultiCut2 give 1
            // and the base media size.
            int imageNeeded = 1;
            mediaFront = printSizeModel.PrintPanelFront.PrintDefinition.PrintMediaSize;
            if (imageCount == 2)
            {
                if (printSizeModel.PrintPanelFront.PrintDefinitionMultiCut != null)
                {
                    mediaFront = printSizeModel.PrintPanelFront.PrintDefinitionMultiCut.PrintMediaSize;
                    imageNeeded = 2;
                }
            }
            else if (imageCount > 2)
            {
                if (printSizeModel.PrintPanelFront.PrintDefinitionMultiCut2 != null)
                {
                    mediaFront = printSizeModel.PrintPanelFront.PrintDefinitionMultiCut2.PrintMediaSize;
                    imageNeeded = 3;
                }
                else if (printSizeModel.PrintPanelFront.PrintDefinitionMultiCut != null)
                {
                    mediaFront = printSizeModel.PrintPanelFront.PrintDefinitionMultiCut.PrintMediaSize;
                    imageNeeded = 2;
                }
            }

            return imageNeeded;
        }

        /// <summary>
        /// Composes the matte onto a front-panel page with the profile name "none" and disposes the
        /// matte image afterward. Returns null when the job has no matte or no matching file loads.
        /// </summary>
        private byte[]? GetPrintPartialMatteData(PrintJobModel printJobModel, PrintSizeModel printSizeModel)
        {
            byte[] data = null;
            var partialMatteImage = GetPartialMatteImage(printJobModel);
            if (partialMatteImage != null)
            {
                data = GetPrintImageData(printJobModel, partialMatteImage, printSizeModel, printSizeModel.PrintPanelFront, ImageOrientation.Undefined, "none");
                partialMatteImage.Dispose();
            }

            return data;
        }

        /// <summary>
        /// Returns the oriented, resized matte strip for the 2x6 path instead of page bytes, also
        /// with the profile name "none".
        /// </summary>
        private IImage? GetPrintPartialMatteImage(PrintJobModel printJobModel, PrintSizeModel printSizeModel)
        {
            var partialMatteImage = GetPartialMatteImage(printJobModel);
            if (partialMatteImage != null)
            {
                return GetPrintImage(printJobModel, partialMatteImage, printSizeModel, printSizeModel.PrintPanelFront, "none");
            }

            return null;
        }

        /// <summary>
        /// Chooses the square, landscape or portrait matte file from the job image's shape, loads
        /// it as 8-bit indexed, records which file was used on the job, and rotates it to match the
        /// source. Dimensions come from the loaded job image when there is one, otherwise from the
        /// file's info.
        /// </summary>
        private IImage? GetPartialMatteImage(PrintJobModel printJobModel)
        {
            if (printJobModel.PartialMatte == null)
            {
                return null;
            }

            try
            {
                IImage image = null;
                var info = _imageService.GetImageInfo(printJobModel.ImageFilename);
                int width = info.Width;
                int height = info.Height;
                if (printJobModel.Image != null)
                {
                    // For orientation values 6 and 8, the quarter-turn cases rotated below, the
                    // loaded image's width and height are swapped to describe the shape before
                    // rotation.
                    if (info.Orientation == 6 || info.Orientation == 8)
                    {
                        width = printJobModel.Image.Height;
                        height = printJobModel.Image.Width;
                    }
                    else
                    {
                        width = printJobModel.Image.Width;
                        height = printJobModel.Image.Height;
                    }
                }

                // When the file for the needed shape is missing or unnamed, image stays null and
                // the method returns null. It does not fall back to another shape.
                if (width == height && !string.IsNullOrEmpty(printJobModel.PartialMatte.SquareFile) &&
                    System.IO.File.Exists(printJobModel.PartialMatte.SquareFile))
                {
                    image = _imageFactory.Create(printJobModel.PartialMatte.SquareFile, PixelFormat.Format8bppIndexed);
                    printJobModel.AppliedPartialMatteFilename = printJobModel.PartialMatte.SquareFile;
                }
                else if (width > height && !string.IsNullOrEmpty(printJobModel.PartialMatte.LandscapeFile) &&
                         System.IO.File.Exists(printJobModel.PartialMatte.LandscapeFile))
                {
                    image = _imageFactory.Create(printJobModel.PartialMatte.LandscapeFile, PixelFormat.Format8bppIndexed);
                    printJobModel.AppliedPartialMatteFilename = printJobModel.PartialMatte.LandscapeFile;
                }
                else if (width < height && !string.IsNullOrEmpty(printJobModel.PartialMatte.PortraitFile) &&
                         System.IO.File.Exists(printJobModel.PartialMatte.PortraitFile))
                {
                    image = _imageFactory.Create(printJobModel.PartialMatte.PortraitFile, PixelFormat.Format8bppIndexed);
                    printJobModel.AppliedPartialMatteFilename = printJobModel.PartialMatte.PortraitFile;
                }

                if (image != null)
                {
                    // Value 3 turns the matte 180 degrees, 6 turns it 270, 8 turns it 90. Any
                    // other value leaves it unrotated.
                    switch (info.Orientation)
                    {
                        case 3:
                            image.Rotate(180);
                            break;
                        case 6:
                            image.Rotate(270);
                            break;
                        case 8:
                            image.Rotate(90);
                            break;
                    }

                    return image;
                }
            }
            catch (Exception ex)
            {
                // A load failure is logged and treated as no matte, so the print goes on without
                // one.
                _logger.LogError($"Failed to get partial matte {ex}");
            }

            return null;
        }
       
        /// <summary>
        /// Keeps only jobs that have both a front and a back buffer, marking the rest Failed, and
        /// fails the batch when none remain. For DS820DX each back is inserted at the head, so the
        /// backs run in reverse job order while the fronts keep job order.
        /// </summary>
        private bool PrintDuplex(int device, List<PrintJobModel> printJobModels, PrintSizeModel printSizeModel, PrinterTypes printerTypes,
            Dictionary<int, byte[]> imageFronts, Dictionary<int, byte[]> imageBacks)
        {
            var firstJob = printJobModels.First();
            List<byte[]> dataFronts = new List<byte[]>();
            List<byte[]> dataBacks = new List<byte[]>();
            for (int i = 0; i < printJobModels.Count; i++)
            {
                if (imageFronts.ContainsKey(i) && imageFronts[i] != null && imageBacks.ContainsKey(i) && imageBacks[i] != null)
                {
                    dataFronts.Add(imageFronts[i]);

                    //Reverse the order of the back images print for the DS820DX, so custom print sequences work.
                    if (printerTypes == PrinterTypes.DS820DX)
                    {
                        dataBacks.Insert(0, imageBacks[i]);
                    }
                    else
                    {
                        dataBacks.Add(imageBacks[i]);
                    }
                }
                else
                {
                    printJobModels[i].Status = ImageStatus.Failed;
                }
            }

            if (!dataFronts.Any() || !dataBacks.Any())
            {
                UpdatePrintJobStatus(printJobModels, ImageStatus.Failed);
                return false;
            }

            // The larger of buffer count and copies picks the media only to decide whether the
            // multi-copy path applies. The finish and media size are recorded without comparison,
            // and the method always waits for two free buffers.
            int imageCount = GetDuplexMedia(Math.Max(dataFronts.Count, firstJob.Copies), printSizeModel, out int mediaFront, out int mediaBack);
            _overcoatFinishType = firstJob.OvercoatFinishType;
            _mediaSize = mediaFront;
            int repeat = 1;
            if (!WaitForFreeBuffer(device, 2))
            {
                UpdatePrintJobStatus(printJobModels, ImageStatus.Failed);
                return false;
            }

            // Multi-copy on multicut media. Example, a 2-up duplex size with 5 copies:
            // GetDuplexMedia gives 2, so SendDuplex runs 2 copy loops with each side sent twice,
            // then 1 leftover copy on single media after waiting for two buffers.
            if (firstJob.Copies > 1 && imageCount > 1)
            {
                imageCount = GetDuplexMedia(firstJob.Copies, printSizeModel, out mediaFront, out mediaBack);
                int excess = firstJob.Copies % imageCount;
                int copies = firstJob.Copies / imageCount;
                if (copies > 0)
                {
                    SendDuplex(device, firstJob, printSizeModel, printerTypes, dataFronts, dataBacks, mediaFront, mediaBack, copies,
                        imageCount);
                }

                if (excess > 0 && WaitForFreeBuffer(device, 2))
                {
                    imageCount = GetDuplexMedia(excess, printSizeModel, out mediaFront, out mediaBack);
                    SendDuplex(device, firstJob, printSizeModel, printerTypes, dataFronts, dataBacks, mediaFront, mediaBack, 1,
                        imageCount);
                }
            }
            else
            {
                // Otherwise SendDuplex loops Copies times, sending one front/back pair per copy.
                SendDuplex(device, firstJob, printSizeModel, printerTypes, dataFronts, dataBacks, mediaFront, mediaBack,
                    firstJob.Copies, repeat);
            }

            UpdatePrintJobStatus(printJobModels, ImageStatus.SentToPrinter, true);
            return true;
        }

        private void SendDuplex(int device, PrintJobModel printJobModel, PrintSizeModel printSizeModel,
            PrinterTypes printerTypes, List<byte[]> dataFronts, List<byte[]> dataBacks, int mediaFront, int mediaBack, int copies,
            int repeat)
        {
            // Both sides use the front panel's print height, doubled for high quality. The back
            // uses the back panel's width.
            int printHeight = printJobModel.HighQuality ? printSizeModel.PrintPanelFront.PrintDefinition.PrintHeight * 2 : printSizeModel.PrintPanelFront.PrintDefinition.PrintHeight;

            for (int i = 0; i < copies; i++)
            {
                // Setup, quantity 1 and front media are set again for every copy, because each
                // copy is sent as its own front/back pair.
                SetupPrinter(device, printerTypes, printJobModel, printSizeModel);
                _processor.NativeSetPQTY(device, 1);
                _processor.NativeSetMediaSize(device, mediaFront);
                for (int j = 0; j < repeat; j++)
                {
                    SendImageData(device, printJobModel, dataFronts, printSizeModel.PrintPanelFront.PrintDefinition.PrintWidth, printHeight);
                }
               
                _logger.LogInformation($"Sent Front {printJobModel.Id} ({i}/{copies}): {printJobModel.PrintSize} ({mediaFront})");

                // Waits for two free buffers between the front and back of a copy, then switches
                // to the back media size and sets the overcoat finish again before sending the
                // backs.
                WaitForFreeBuffer(device, 2);
                _processor.NativeSetMediaSize(device, mediaBack);
                _processor.NativeSetOvercoatFinish(device, (uint)printJobModel.OvercoatFinishType);
                for (int j = 0; j < repeat; j++)
                {
                    SendImageData(device, printJobModel, dataBacks, printSizeModel.PrintPanelBack.PrintDefinition.PrintWidth, printHeight);
                }

                _logger.LogInformation($"Sent Back {printJobModel.Id} ({i}/{copies}): {printJobModel.PrintSize} ({mediaBack})");
            }
        }

        /// <summary>
        /// Same choice as GetSimplexMedia, but a multicut level is used only when both panels
        /// define it. PrintPanelBack must be present for any duplex size.
        /// </summary>
        private int GetDuplexMedia(int imageCount, PrintSizeModel printSizeModel, out int mediaFront, out int mediaBack)
        {
            int imageNeeded = 1;
            mediaFront = printSizeModel.PrintPanelFront.PrintDefinition.PrintMediaSize;
            mediaBack = printSizeModel.PrintPanelBack.PrintDefinition.PrintMediaSize;
            if (imageCount == 2)
            {
                if (printSizeModel.PrintPanelFront.PrintDefinitionMultiCut != null &&
                    printSizeModel.PrintPanelBack.PrintDefinitionMultiCut != null)
                {
                    mediaFront = printSizeModel.PrintPanelFront.PrintDefinitionMultiCut.PrintMediaSize;
                    mediaBack = printSizeModel.PrintPanelBack.PrintDefinitionMultiCut.PrintMediaSize;
                    imageNeeded = 2;
                }
            }
            else if (imageCount > 2)
            {
                if (printSizeModel.PrintPanelFront.PrintDefinitionMultiCut2 != null &&
                    printSizeModel.PrintPanelBack.PrintDefinitionMultiCut2 != null)
                {
                    mediaFront = printSizeModel.PrintPanelFront.PrintDefinitionMultiCut2.PrintMediaSize;
                    mediaBack = printSizeModel.PrintPanelBack.PrintDefinitionMultiCut2.PrintMediaSize;
                    imageNeeded = 3;
                }
                else if (printSizeModel.PrintPanelFront.PrintDefinitionMultiCut != null &&
                         printSizeModel.PrintPanelBack.PrintDefinitionMultiCut != null)
                {
                    mediaFront = printSizeModel.PrintPanelFront.PrintDefinitionMultiCut.PrintMediaSize;
                    mediaBack = printSizeModel.PrintPanelBack.PrintDefinitionMultiCut.PrintMediaSize;
                    imageNeeded = 2;
                }
            }

            return imageNeeded;
        }

        /// <summary>
        /// Waits for one free printer buffer before each image. If a printer error appears while
        /// waiting, the job is marked Failed and the rest of the list is not sent. Exceptions from
        /// the native calls are logged and swallowed.
        /// </summary>
        private void SendImageData(int device, PrintJobModel printJobModel, List<byte[]> images, int width, int height)
        {
            try
            {
                foreach (var image in images)
                {
                    if (!WaitForFreeBuffer(device, 1))
                    {
                        printJobModel.Status = ImageStatus.Failed;
                        return;
                    }

                    _processor.NativeSendImageData(device, image, 0, 0, width, height);
                }
            }
            catch (Exception ex)
            {
                _logger.LogError($"Send image failed {ex}");
            }
        }

        /// <summary>
        /// Sends per-job settings before page data. Print speed 3 is set for a high-density DS820
        /// job. Resolution is 600 for high quality and 300 otherwise, and the overcoat finish is
        /// sent. A positive cutter mode on the size model overrides the job's. Retry control is set
        /// for every type but DS80D and DS820DX, decurl only for QW410. Optional full-cut
        /// positions, crease lines and slitter position come from the size model.
        /// </summary>
        private void SetupPrinter(int device, PrinterTypes printerTypes, PrintJobModel printJobModel,
            PrintSizeModel printSizeModel)
        {
            if (printerTypes == PrinterTypes.DS820 && printJobModel.HighDensity)
            {
                _processor.NativeSetPrintSpeed(device, 3);
            }

            if (printJobModel.HighQuality)
            {
                _processor.NativeSetResolution(device, 600);
            }
            else
            {
                _processor.NativeSetResolution(device, 300);
            }

            _processor.NativeSetOvercoatFinish(device, (uint)printJobModel.OvercoatFinishType);

            if (printSizeModel.CutterMode > 0)
            {
                _processor.NativeSetCutterMode(device, (uint)printSizeModel.CutterMode);
            }
            else
            {
                _processor.NativeSetCutterMode(device, (uint)printJobModel.CutterMode);
            }

            if (printerTypes != PrinterTypes.DS80D &&
                printerTypes != PrinterTypes.DS820DX)
            {
                _processor.NativeSetRetryControl(device, 1);
            }


            if (printerTypes == PrinterTypes.QW410)
            {
                _processor.NativeSetDecurlCtrl(device, printJobModel.Decurl);
            }

            // FullCutter holds four three-digit fields back to back, read at offsets 0, 3, 6 and
            // 9. Example: "010020030040" gives 10, 20, 30 and 40. A field that does not parse
            // gives 0, and the string needs at least 12 characters.
            if (!string.IsNullOrEmpty(printSizeModel.FullCutter))
            {
                int cut1 = GetCutSize(printSizeModel.FullCutter, 0);
                int cut2 = GetCutSize(printSizeModel.FullCutter, 3);
                int cut3 = GetCutSize(printSizeModel.FullCutter, 6);
                int cut4 = GetCutSize(printSizeModel.FullCutter, 9);
                _processor.NativeSetFullCutterSetUp(device, cut1, cut2, cut3, cut4);
            }

            if (printSizeModel.CreasePosition != null)
            {
                // The crease count passed is the length of the Positions array, cast to ushort.
                _processor.NativeSetCreaseLine(device, (ushort)printSizeModel.CreasePosition.Positions.Length,
                    printSizeModel.CreasePosition.Crease, printSizeModel.CreasePosition.Pitch,
                    printSizeModel.CreasePosition.Positions);
            }

            if (printSizeModel.SlitterPosition > 0)
            {
                _processor.NativeSetSlitterCtrl(device, printSizeModel.SlitterPosition);
            }
        }

        /// <summary>
        /// Polls every 500 ms until the printer reports at least count free buffers. Returns false
        /// once a status other than OK or printing appears. Cooling statuses map to OK, so it keeps
        /// waiting through them, and no time limit applies.
        /// </summary>
        private bool WaitForFreeBuffer(int device, int count)
        {
            while (GetFreeBufferCount(device) < count)
            {
                Thread.Sleep(500);
                var printerStatus = GetPrinterStatusDirect(device);
                if (printerStatus != PrinterStatus.STATUS_OK && printerStatus != PrinterStatus.STATUS_PRINTING)
                {
                    _logger.LogInformation($"Printer error {printerStatus}");
                    return false;
                }
            }

            return true;
        }

        #region UDST Methods

        /// <summary>
        /// Enumerates devices in two native calls. A call with room for one entry returns the
        /// count, then a buffer of two bytes per device is filled. Each entry's first byte is read
        /// as the printer type, and entries whose first byte is 10 are left out. Device ids are
        /// entry positions, so the result can skip numbers. Returns null when the count is zero or
        /// a call throws. PrinterTypes DS620 and DS820 get rewind mode and standby time set on
        /// every enumeration.
        /// </summary>
        public Dictionary<int, PrinterTypes> GetPrinters()
        {
            lock (_lockObject)
            {
                try
                {
                    // Two bytes hold one entry, which is enough for the count query.
                    byte[] deviceInfos = new byte[2];
                    int count = _processor.NativeGetPrinterPortNum(deviceInfos, 1);

                    if (count > 0)
                    {
                        var devs = new Dictionary<int, PrinterTypes>();

                        // Resized to two bytes per device, and the second call's count replaces
                        // the first for the loop.
                        deviceInfos = new byte[count * 2];
                        count = _processor.NativeGetPrinterPortNum(deviceInfos, count);
                        byte[,] devInfo = new byte[count, 2];
                        for (int i = 0; i < count; i++)
                        {
                            byte[] infoBuf = deviceInfos.Skip(i * 2).Take(2).ToArray();
                            devInfo[i, 0] = infoBuf[0];
                            devInfo[i, 1] = infoBuf[1];

                            if (devInfo[i, 0] != 10)
                            {
                                var type = (PrinterTypes)devInfo[i, 0];
                                devs.Add(i, type);
                                if (type == PrinterTypes.DS620 || type == PrinterTypes.DS820)
                                {
                                    // The entry index is the device id, the same id callers pass
                                    // to every other method.
                                    _processor.NativeSetRewindMode(i, 1);
                                    _processor.NativeSetStandbyTime(i, 0);
                                }

                                // The cache is updated here, so any method that enumerates also
                                // refreshes the types that Print relies on.
                                if (!_printerTypes.ContainsKey(i))
                                {
                                    _printerTypes.Add(i, type);
                                }
                                else
                                {
                                    _printerTypes[i] = type;
                                }
                            }
                        }

                        return devs;
                    }
                }
                catch (Exception ex)
                {
                    _logger.LogError($"PrintSystemWindows:GetPrinters() exception {ex}");
                }

                return null;
            }
        }

        public int GetFreeBufferCount(int device)
        {
            lock (_lockObject)
            {
                return _processor.NativeGetFreeBuffer(device);
            }
        }

        /// <summary>
        /// Reports an unused ribbon when the high media counter is odd. Example: 7 gives true and 8
        /// gives false.
        /// </summary>
        public bool IsUnusedRibbon(int device)
        {
            lock (_lockObject)
            {
                int counterH = _processor.NativeGetMediaCounterH(device);
                return counterH % 2 != 0;
            }
        }

        /// <summary>
        /// Reads the media string and maps the three characters at index 2 to a paper type. Codes
        /// 160 and 163 both give CSP_4P5x6, and any unlisted code gives none. An empty string or a
        /// native read of zero or less also gives none.
        /// </summary>
        private PaperTypes GetPaperType(int device)
        {
            lock (_lockObject)
            {
                IntPtr buffer = Marshal.AllocHGlobal(256);
                if (_processor.NativeGetMedia(device, buffer) > 0)
                {
                    var mediaString = Marshal.PtrToStringAnsi(buffer);
                    if (!string.IsNullOrEmpty(mediaString))
                    {
                        var paperCode = mediaString.Substring(2, 3);
                        Marshal.FreeHGlobal(buffer);
                        switch (paperCode)
                        {
                            case "110":
                                return PaperTypes.CSP_Lx2;
                            case "150":
                                return PaperTypes.CSP_4x6;
                            case "151":
                                return PaperTypes.CSP_4x8;
                            case "160":
                            case "163":
                                return PaperTypes.CSP_4P5x6;
                            case "161":
                                return PaperTypes.CSP_4P5x8;
                            case "200":
                                return PaperTypes.CSP_L;
                            case "210":
                                return PaperTypes.CSP_2L;
                            case "301":
                                return PaperTypes.CSP_PC;
                            case "310":
                                return PaperTypes.CSP_A5;
                            case "400":
                                return PaperTypes.CSP_A5W;
                            case "500":
                                return PaperTypes.CSP_8X10;
                            case "510":
                                return PaperTypes.CSP_8X12;
                            case "600":
                                return PaperTypes.CSP_A4FORMAT;
                            default:
                                return PaperTypes.none;
                        }
                    }
                }

                Marshal.FreeHGlobal(buffer);
                //no media in the printer
                return PaperTypes.none;
            }
        }

        /// <summary>
        /// For PrinterTypes DS40, DS80 and RX, 49 is subtracted from the native counter, and any
        /// result is clamped at 0. Example: a counter of 30 gives 0, and 100 gives 51. Other types
        /// return the counter unchanged unless it is negative.
        /// </summary>
        private int GetMediaCount(int device, PrinterTypes printerTypes)
        {
            lock (_lockObject)
            {
                int extraAmt = 0;
                switch (printerTypes)
                {
                    case PrinterTypes.DS40:
                    case PrinterTypes.DS80:
                    case PrinterTypes.RX:
                        extraAmt = 49;
                        break;
                }

                int mediaCount = _processor.NativeGetMediaCounter(device) - extraAmt;
                if (mediaCount < 0) mediaCount = 0;
                return mediaCount;
            }
        }

        /// <summary>
        /// Reads only the cache that GetPrinters fills and never asks the device. It returns None
        /// for any device not yet enumerated.
        /// </summary>
        private PrinterTypes GetPrinterTypes(int device)
        {
            lock (_lockObject)
            {
                if (_printerTypes != null && _printerTypes.ContainsKey(device))
                {
                    return _printerTypes[device];
                }
            }

            return PrinterTypes.None;
        }

        #endregion

        /// <summary>
        /// Turns one loaded image into a full-panel 24-bit page buffer. It first fixes the
        /// orientation and applies the panel's extra rotation when the orientations match. It then
        /// resizes to the layout box and draws at the layout offset on a canvas of the panel's
        /// print size. The canvas height is doubled for high quality, and the ICM-applied bytes are
        /// returned, or null on an exception.
        /// </summary>
        private byte[] GetPrintImageData(PrintJobModel printJobModel, IImage image, PrintSizeModel printSizeModel, PrintPanelModel printPanelModel,
            ImageOrientation imageOrientation, string icmFile)
        {
            // When the image's shape disagrees with the size's, it is rotated 90 degrees and
            // mirrored horizontally. Otherwise it is flipped vertically. Both steps act on the
            // caller's image object.
            if ((printSizeModel.ImageWidth > printSizeModel.ImageHeight && image.Width < image.Height) ||
                (printSizeModel.ImageWidth < printSizeModel.ImageHeight && image.Width > image.Height))
            {
                image.Rotate(90).Flip(ImageFlipMode.Horizontal);
            }
            else
            {
                image.Flip(ImageFlipMode.Vertical);
            }

            // The extra rotation applies only when the passed orientation equals the panel's.
            // Fronts pass Undefined, so only backs can get it.
            if (printPanelModel.PrintDefinition.Rotate > 0
                && ((printPanelModel.PrintDefinition.Orientation == ImageOrientation.Portrait && imageOrientation == ImageOrientation.Portrait) ||
                    (printPanelModel.PrintDefinition.Orientation == ImageOrientation.Landscape && imageOrientation == ImageOrientation.Landscape)))
            {
                image.Rotate(printPanelModel.PrintDefinition.Rotate);
            }

            var imageLayout = GetImageLayout(printJobModel, printPanelModel);
            RectangleModel model = new RectangleModel((int)imageLayout.X, (int)imageLayout.Y, (int)imageLayout.Width,
                (int)imageLayout.Height);
            // Resized straight to the layout box whenever either dimension differs, without
            // keeping aspect ratio.
            if (image.Width != model.Width || image.Height != model.Height)
            {
                image.Resize(model.Width, model.Height);
            }

            _logger.LogInformation($"GetPrintImageData() x:{model.X}; y:{model.Y}; w:{model.Width}; h:{model.Height}");
            try
            {
                using (var canvas = _imageFactory.Create(printPanelModel.PrintDefinition.PrintWidth,
                           printPanelModel.PrintDefinition.PrintHeight, PixelFormat.Format24bppRgb))
                {
                    canvas.DrawImage(image, model.X, model.Y);
                    // Panels needing two images get a second copy one layout height lower.
                    // Example: layout y 0 and height 1200 put the copies at y 0 and y 1200.
                    if (printPanelModel.PrintDefinition.ImagesRequired >= 2)
                    {
                        canvas.DrawImage(image, model.X, model.Y + model.Height);
                    }

                    if (printJobModel.HighQuality)
                    {
                        // Stretched to twice the height to match the doubled print height that
                        // SendSimplex and SendDuplex send in high quality.
                        canvas.Resize(canvas.Width, canvas.Height * 2);
                    }

                    return _icmHelper.ApplyIcmProfiles(canvas, icmFile);
                }
            }
            catch (Exception ex)
            {
                _logger.LogError($"PrintSystemWindows::GetPrintImageData() exception {ex}");
                return null;
            }
        }

        /// <summary>
        /// Stacks the images top to bottom from the layout's y offset, one layout height apart, on
        /// a panel-sized canvas, disposing each one after drawing. Null entries are skipped without
        /// moving the offset. The canvas is converted to bytes without a profile step, since each
        /// strip already went through GetPrintImage.
        /// </summary>
        private byte[] CombinePrintImageData(PrintJobModel printJobModel, List<IImage> images, PrintPanelModel printPanelModel)
        {
            try
            {
                var imageLayout = GetImageLayout(printJobModel, printPanelModel);
                RectangleModel model = new RectangleModel((int)imageLayout.X, (int)imageLayout.Y, (int)imageLayout.Width,
                    (int)imageLayout.Height);

                using (var res = _imageFactory.Create(printPanelModel.PrintDefinition.PrintWidth,
                           printPanelModel.PrintDefinition.PrintHeight, PixelFormat.Format24bppRgb))
                {
                    int yo = model.Y;
                    foreach (var image in images)
                    {
                        if (image == null)
                        {
                            continue;
                        }

                        res.DrawImage(image, model.X, yo);
                        yo += model.Height;
                        // A list of one image draws it a second time one layout height lower,
                        // filling a two-up sheet.
                        if (images.Count == 1)
                        {
                            res.DrawImage(image, model.X, yo);
                        }

                        image.Dispose();
                    }

                    if (printJobModel.HighQuality)
                    {
                        res.Resize(res.Width, res.Height * 2);
                    }

                    return BitmapAccess.ImageToBytes(res);
                }
            }
            catch (Exception ex)
            {
                _logger.LogError($"PrintSystemWindows::CombinePrintImageData() exception {ex}");
                return null;
            }
        }

        /// <summary>
        /// Applies the same orientation fix and resize as GetPrintImageData but returns the
        /// profiled image instead of page bytes, and applies no panel rotation. The 2x6 path
        /// composes these images later.
        /// </summary>
        private IImage GetPrintImage(PrintJobModel printJobModel,
            IImage image, PrintSizeModel printSizeModel, PrintPanelModel printPanelModel, string icmFile)
        {
            if ((printSizeModel.ImageWidth > printSizeModel.ImageHeight && image.Width < image.Height) ||
                (printSizeModel.ImageWidth < printSizeModel.ImageHeight && image.Width > image.Height))
            {
                image.Rotate(90).Flip(ImageFlipMode.Horizontal);
            }
            else
            {
                image.Flip(ImageFlipMode.Vertical);
            }

            var imageLayout = GetImageLayout(printJobModel, printPanelModel);
            RectangleModel model = new RectangleModel((int)imageLayout.X, (int)imageLayout.Y, (int)imageLayout.Width,
                (int)imageLayout.Height);
            if (image.Width != model.Width || image.Height != model.Height)
            {
                image.Resize(model.Width, model.Height);
            }

            return _icmHelper.ApplyIcmToImage(image, icmFile);
        }

        /// <summary>
        /// Maps the native status word. STATUS_ERROR is checked first, then group bits are tested
        /// in the order usual, system, setting, hardware, hardware2, flash, and the first match
        /// decides. In the usual group, idle and both cooling codes count as OK, while standstill
        /// and unknown codes are system errors. Anything matching no group, including unit codes,
        /// becomes a system error.
        /// </summary>
        private PrinterStatus ConvertToPrinterStatus(uint status)
        {
            if (status == STATUS_ERROR)
                return PrinterStatus.STATUS_SYSTEMERR;

            if ((status & GROUP_USUALLY) != 0)
            {
                switch (status)
                {
                    case STATUS_USUALLY_IDLE:
                        return PrinterStatus.STATUS_OK;
                    case STATUS_USUALLY_PRINTING:
                        return PrinterStatus.STATUS_PRINTING;
                    case STATUS_USUALLY_PAPER_END:
                        return PrinterStatus.STATUS_PAPEROUT;
                    case STATUS_USUALLY_RIBBON_END:
                        return PrinterStatus.STATUS_RIBBONOUT;
                    case STATUS_USUALLY_COOLING:
                        return PrinterStatus.STATUS_OK;
                    case STATUS_USUALLY_MOTCOOLING:
                        return PrinterStatus.STATUS_OK;
                    default:
                        return PrinterStatus.STATUS_SYSTEMERR;
                }
            }

            if ((status & GROUP_SYSTEM) != 0)
            {
                return PrinterStatus.STATUS_SYSTEMERR;
            }
            else if ((status & GROUP_SETTING) != 0)
            {
                switch (status)
                {
                    case STATUS_SETTING_COVER_OPEN:
                        return PrinterStatus.STATUS_COVEROPEN;
                    case STATUS_SETTING_PAPER_JAM:
                        return PrinterStatus.STATUS_PAPERJAM;
                    case STATUS_SETTING_RIBBON_ERR:
                        return PrinterStatus.STATUS_RIBBONERR;
                    case STATUS_SETTING_PAPER_ERR:
                        return PrinterStatus.STATUS_PAPERERR;
                    case STATUS_SETTING_DATA_ERR:
                        return PrinterStatus.STATUS_DATAERR;
                    case STATUS_SETTING_SCRAPBOX_ERR:
                        return PrinterStatus.STATUS_SCRAPBOXERR;
                    default:
                        return PrinterStatus.STATUS_SYSTEMERR;
                }
            }
            else if ((status & GROUP_HARDWARE) != 0)
            {
                return PrinterStatus.STATUS_HARDWAREERR;
            }
            else if ((status & GROUP_HARDWARE2) != 0)
            {
                // The tray-open code is built on the hardware2 group bit despite its SETTING name,
                // so it is matched in this branch.
                if (status == STATUS_SETTING_TRAY_OPEN)
                {
                    return PrinterStatus.STATUS_SETTING_TRAY_OPEN;
                }

                return PrinterStatus.STATUS_HARDWAREERR;
            }
            else if ((status & GROUP_FLSHPROG) != 0)
            {
                return PrinterStatus.STATUS_SYSTEMERR;
            }
            else
                return PrinterStatus.STATUS_SYSTEMERR;
        }

        /// <summary>
        /// Parses three characters at the given index. A field that is not a number gives 0.
        /// </summary>
        private int GetCutSize(string cutSize, int index)
        {
            int.TryParse(cutSize.Substring(index, 3), out int res);
            return res;
        }

        /// <summary>
        /// The job's ImageLayoutExact flag picks between the two layout boxes of the panel's base
        /// definition.
        /// </summary>
        private SizeModel GetImageLayout(PrintJobModel printJobModel, PrintPanelModel printPanelModel)
        {
            return printJobModel.ImageLayoutExact
                ? printPanelModel.PrintDefinition.ImageLayoutExact
                : printPanelModel.PrintDefinition.ImageLayout;
        }

        #region Printer defines

        /// <summary>
        /// Group bits above the low 16 bits of a status word. ConvertToPrinterStatus tests them
        /// with a bitwise AND.
        /// </summary>
        protected internal const uint GROUP_USUALLY = 0x010000;
        protected internal const uint GROUP_SETTING = 0x020000;
        protected internal const uint GROUP_HARDWARE = 0x040000;
        protected internal const uint GROUP_SYSTEM = 0x080000;
        protected internal const uint GROUP_FLSHPROG = 0x100000;
        protected internal const uint GROUP_DUNIT = 0x200000;
        protected internal const uint GROUP_HARDWARE2 = 0x400000;

        /// <summary>
        /// Top bit. It is checked before any group, so any word equal to it maps to a system error.
        /// </summary>
        protected internal const uint STATUS_ERROR = 0x80000000;

        //Group 0x010000 USUALLY
        protected internal const uint STATUS_USUALLY_IDLE = (GROUP_USUALLY | 0x0001);
        /// <summary>
        /// Each code is its group bit ORed with one low bit. ConvertToPrinterStatus compares whole
        /// words, so a word with two low bits set falls to that group's default.
        /// </summary>
        protected internal const uint STATUS_USUALLY_PRINTING = (GROUP_USUALLY | 0x0002);
        protected internal const uint STATUS_USUALLY_STANDSTILL = (GROUP_USUALLY | 0x0004);
        protected internal const uint STATUS_USUALLY_PAPER_END = (GROUP_USUALLY | 0x0008);
        protected internal const uint STATUS_USUALLY_RIBBON_END = (GROUP_USUALLY | 0x0010);
        protected internal const uint STATUS_USUALLY_COOLING = (GROUP_USUALLY | 0x0020);
        protected internal const uint STATUS_USUALLY_MOTCOOLING = (GROUP_USUALLY | 0x0040);

        //Group 0x020000 SETTING
        protected internal const uint STATUS_SETTING_COVER_OPEN = (GROUP_SETTING | 0x0001);
        protected internal const uint STATUS_SETTING_PAPER_JAM = (GROUP_SETTING | 0x0002);
        protected internal const uint STATUS_SETTING_RIBBON_ERR = (GROUP_SETTING | 0x0004);
        protected internal const uint STATUS_SETTING_PAPER_ERR = (GROUP_SETTING | 0x0008);
        protected internal const uint STATUS_SETTING_DATA_ERR = (GROUP_SETTING | 0x0010);
        protected internal const uint STATUS_SETTING_SCRAPBOX_ERR = (GROUP_SETTING | 0x0020);
        protected internal const uint STATUS_SETTING_TRAY_OPEN = (GROUP_HARDWARE2 | 0x0040);

        //Group 0x040000 HARDWARE
        protected internal const uint STATUS_HARDWARE_ERR01 = (GROUP_HARDWARE | 0x0001);
        protected internal const uint STATUS_HARDWARE_ERR02 = (GROUP_HARDWARE | 0x0002);
        protected internal const uint STATUS_HARDWARE_ERR03 = (GROUP_HARDWARE | 0x0004);
        protected internal const uint STATUS_HARDWARE_ERR04 = (GROUP_HARDWARE | 0x0008);
        protected internal const uint STATUS_HARDWARE_ERR05 = (GROUP_HARDWARE | 0x0010);
        protected internal const uint STATUS_HARDWARE_ERR06 = (GROUP_HARDWARE | 0x0020);
        protected internal const uint STATUS_HARDWARE_ERR07 = (GROUP_HARDWARE | 0x0040);
        protected internal const uint STATUS_HARDWARE_ERR08 = (GROUP_HARDWARE | 0x0080);
        protected internal const uint STATUS_HARDWARE_ERR09 = (GROUP_HARDWARE | 0x0100);

        //Group 0x400000 HARDWARE2
        protected internal const uint STATUS_HARDWARE2_ERR01 = (GROUP_HARDWARE2 | 0x0001);
        protected internal const uint STATUS_HARDWARE2_ERR02 = (GROUP_HARDWARE2 | 0x0002);
        protected internal const uint STATUS_HARDWARE2_ERR03 = (GROUP_HARDWARE2 | 0x0004);
        protected internal const uint STATUS_HARDWARE2_ERR04 = (GROUP_HARDWARE2 | 0x0008);
        protected internal const uint STATUS_HARDWARE2_ERR05 = (GROUP_HARDWARE2 | 0x0010);

        //Group 0x080000 SYSTEM
        protected internal const uint STATUS_SYSTEM_ERR01 = (GROUP_SYSTEM | 0x0001);

        //Group 0x100000 FLSHPROG
        protected internal const uint STATUS_FLSHPROG_IDLE = (GROUP_FLSHPROG | 0x0001);
        protected internal const uint STATUS_FLSHPROG_WRITING = (GROUP_FLSHPROG | 0x0002);
        protected internal const uint STATUS_FLSHPROG_FINISHED = (GROUP_FLSHPROG | 0x0004);
        protected internal const uint STATUS_FLSHPROG_DATA_ERR1 = (GROUP_FLSHPROG | 0x0008);
        protected internal const uint STATUS_FLSHPROG_DEVICE_ERR1 = (GROUP_FLSHPROG | 0x0010);
        protected internal const uint STATUS_FLSHPROG_OTHERS_ERR1 = (GROUP_FLSHPROG | 0x0020);


        /// <summary>
        /// Unit codes carry GROUP_DUNIT, which ConvertToPrinterStatus never tests, so any of them
        /// falls through to the final system-error branch.
        /// </summary>
        protected internal const uint UCS_NON_ERROR = 0x00000000;

        // Jamming
        protected internal const uint UCS_JAMMING_SUPPLY_SENS_ON = (GROUP_DUNIT | 0x0011);
        protected internal const uint UCS_JAMMING_SUPPLY_SENS_OFF = (GROUP_DUNIT | 0x0012);
        protected internal const uint UCS_JAMMING_SLOT_SENS_ON = (GROUP_DUNIT | 0x0013);
        protected internal const uint UCS_JAMMING_SLOT_SENS_OFF = (GROUP_DUNIT | 0x0014);
        protected internal const uint UCS_JAMMING_PASS_SENS_ON = (GROUP_DUNIT | 0x0015);
        protected internal const uint UCS_JAMMING_PASS_SENS_OFF = (GROUP_DUNIT | 0x0016);
        protected internal const uint UCS_JAMMING_SHELL_SENS1_ON = (GROUP_DUNIT | 0x0017);
        protected internal const uint UCS_JAMMING_SHELL_SENS1_OFF = (GROUP_DUNIT | 0x0018);
        protected internal const uint UCS_JAMMING_SHELL_SENS2_ON = (GROUP_DUNIT | 0x0019);
        protected internal const uint UCS_JAMMING_SHELL_SENS2_OFF = (GROUP_DUNIT | 0x001a);
        protected internal const uint UCS_JAMMING_EJECT_SENS_ON = (GROUP_DUNIT | 0x001b);
        protected internal const uint UCS_JAMMING_EJECT_SENS_OFF = (GROUP_DUNIT | 0x001c);
        protected internal const uint UCS_JAMMING_SLOT_FG_SENS = (GROUP_DUNIT | 0x001d);
        protected internal const uint UCS_JAMMING_SHELL_FG_SENS = (GROUP_DUNIT | 0x001e);
        protected internal const uint UCS_JAMMING_PAPER_JAM = (GROUP_DUNIT | 0x001f);

        // Without paper
        protected internal const uint UCS_REMAIN_SUPPLY_SENS = (GROUP_DUNIT | 0x0021);
        protected internal const uint UCS_REMAIN_SLOT_SENS = (GROUP_DUNIT | 0x0022);
        protected internal const uint UCS_REMAIN_PASS_SENS = (GROUP_DUNIT | 0x0023);
        protected internal const uint UCS_REMAIN_SHELL_SENS1 = (GROUP_DUNIT | 0x0024);
        protected internal const uint UCS_REMAIN_SHELL_SENS2 = (GROUP_DUNIT | 0x0025);
        protected internal const uint UCS_REMAIN_EJECT_SENS = (GROUP_DUNIT | 0x0026);

        // Motor error
        protected internal const uint UCS_CAPSTAN_TRAPZ_ERROR = (GROUP_DUNIT | 0x0031);
        protected internal const uint UCS_SHELL_ROLLER_ERROR = (GROUP_DUNIT | 0x0041);

        // Pinch roller
        protected internal const uint UCS_PINCH_OPEN_ERROR = (GROUP_DUNIT | 0x0051);
        protected internal const uint UCS_PINCH_CLOSE_ERROR = (GROUP_DUNIT | 0x0052);
        protected internal const uint UCS_PINCH_INIT_ERROR = (GROUP_DUNIT | 0x0053);
        protected internal const uint UCS_PINCH_POS_UNKNOWN = (GROUP_DUNIT | 0x0054);

        // Pass guide
        protected internal const uint UCS_PASS_GUIDE_SUPPLY_ERROR = (GROUP_DUNIT | 0x0061);
        protected internal const uint UCS_PASS_GUIDE_SHELL_ERROR = (GROUP_DUNIT | 0x0062);
        protected internal const uint UCS_PASS_GUIDE_EJECT_ERROR = (GROUP_DUNIT | 0x0063);
        protected internal const uint UCS_PASS_GUIDE_INIT_ERROR = (GROUP_DUNIT | 0x0064);
        protected internal const uint UCS_PASS_GUIDE_POS_UNKNOWN = (GROUP_DUNIT | 0x0065);

        // Skew guide / Reject
        protected internal const uint UCS_SIDE_GUIDE_HOME_ERROR = (GROUP_DUNIT | 0x0071);
        protected internal const uint UCS_SIDE_GUIDE_POS_ERROR = (GROUP_DUNIT | 0x0072);
        protected internal const uint UCS_SIDE_GUIDE_INIT_ERROR = (GROUP_DUNIT | 0x0073);
        protected internal const uint UCS_ACT_GUIDE_HOME_ERROR = (GROUP_DUNIT | 0x0081);
        protected internal const uint UCS_SHELL_ROTATE_HOME_ERROR = (GROUP_DUNIT | 0x0091);
        protected internal const uint UCS_SHELL_ROTATE_REV_ERROR = (GROUP_DUNIT | 0x0092);

        // Lever
        protected internal const uint UCS_LEVER_DOWN_ERROR = (GROUP_DUNIT | 0x00a1);
        protected internal const uint UCS_LEVER_LOCK_ERROR = (GROUP_DUNIT | 0x00a2);
        protected internal const uint UCS_LEVER_UP_ERROR = (GROUP_DUNIT | 0x00a3);

        // Cutter
        protected internal const uint UCS_CUTTER_HOME_ERROR = (GROUP_DUNIT | 0x00b1);
        protected internal const uint UCS_CUTTER_AWAY_ERROR = (GROUP_DUNIT | 0x00b2);
        protected internal const uint UCS_CUTTER_INIT_ERROR = (GROUP_DUNIT | 0x00b3);
        protected internal const uint UCS_CUTTER_POS_UNKNOWN = (GROUP_DUNIT | 0x00b4);

        // Bottom
        protected internal const uint UCS_TRAY_OUT = (GROUP_DUNIT | 0x00c1);

        // Top
        protected internal const uint UCS_TOP_COVER_OPEN = (GROUP_DUNIT | 0x00d1);

        // System error
        protected internal const uint UCS_SYSTEM_ERROR = (GROUP_DUNIT | 0x00f1);

        // Non connect
        protected internal const uint UCS_NONCONNECT = (GROUP_DUNIT | 0x01f4);

        //error generated by the printer and converted
        protected internal const uint UNIT_ERROR_JAMMING_SUPPLY = UCS_JAMMING_SUPPLY_SENS_ON;
        /// <summary>
        /// Each unit error is an alias for one code above, so comparing against it matches only
        /// that exact code.
        /// </summary>
        protected internal const uint UNIT_ERROR_JAMMING_PASS = UCS_JAMMING_SLOT_SENS_ON;
        protected internal const uint UNIT_ERROR_JAMMING_SHELL = UCS_JAMMING_SHELL_SENS1_ON;
        protected internal const uint UNIT_ERROR_JAMMING_EJECT = UCS_JAMMING_EJECT_SENS_ON;

        protected internal const uint UNIT_ERROR_JAMMING_REMOVE = UCS_JAMMING_SHELL_FG_SENS;
        protected internal const uint UNIT_ERROR_CAPSTAN_MOTOR = UCS_CAPSTAN_TRAPZ_ERROR;
        protected internal const uint UNIT_ERROR_SHELL_MOTOR = UCS_SHELL_ROLLER_ERROR;
        protected internal const uint UNIT_ERROR_PINCH = UCS_PINCH_OPEN_ERROR;
        protected internal const uint UNIT_ERROR_PASS_GUIDE = UCS_PASS_GUIDE_SUPPLY_ERROR;
        protected internal const uint UNIT_ERROR_SKEW_GUIDE = UCS_SIDE_GUIDE_HOME_ERROR;
        protected internal const uint UNIT_ERROR_SKEW_REJECT = UCS_ACT_GUIDE_HOME_ERROR;
        protected internal const uint UNIT_ERROR_SHELL_ROTATE = UCS_SHELL_ROTATE_HOME_ERROR;
        protected internal const uint UNIT_ERROR_LEVER = UCS_LEVER_DOWN_ERROR;
        protected internal const uint UNIT_ERROR_CUTTER = UCS_CUTTER_HOME_ERROR;
        protected internal const uint UNIT_ERROR_TRASHBOX_OUT = UCS_TRAY_OUT;
        protected internal const uint UNIT_ERROR_COVER_OUT = UCS_TOP_COVER_OPEN;
        protected internal const uint UNIT_ERROR_SYSTEM = UCS_SYSTEM_ERROR;

        //GetPrinterState state definition
        protected internal const uint STATUS_PRINTABLE = 0x00000000;
        /// <summary>
        /// State values kept apart from the grouped status words. STATUS_COMM_ERRORST has every bit
        /// set, including the top bit that STATUS_ERROR uses.
        /// </summary>
        protected internal const uint STATUS_HIGHTEMP_HEAD = 0x00000001;
        protected internal const uint STATUS_HIGHTEMP_BOTH = 0x00000011;
        protected internal const uint STATUS_OTHER_STATE = 0x00010000;
        protected internal const uint STATUS_COMM_ERRORST = 0xFFFFFFFF;

        #endregion
    }
}
