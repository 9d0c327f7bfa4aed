/*
 * Drives printers through a native processor: it loads print-size and preferred-size tables from
 * JSON, reports device status and media, and turns print jobs into three-plane bitmap buffers sent
 * to the device. Print is the entry point: it checks printer, paper and size, fits each job's
 * images to the panel layout, then branches to PrintPano, PrintSimplex or PrintDuplex, which build
 * plane data with GetPrintImages or GetMultiCutSingleImage and push it through SendPanorama,
 * SendSimplex or SendDuplex. Print and the device queries take a single static lock, and
 * _overcoatFinishType and _mediaSize carry the last job's finish and media size into the next
 * simplex job. Pinned handles and pooled arrays are freed or returned after each send.
 */
using System.Buffers;
using System.Runtime.InteropServices;
using IXVONO.Images;
using LitePrint.Models;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;

namespace LitePrint
{
    /// <summary>
    /// Implements IPrintSystem by calling INativeProcessorUnix for the device operations; instances
    /// share the static _lockObject, so two instances still serialize their locked device calls.
    /// </summary>
    public class PrintSystemUnix : IPrintSystem
    {
        /// <summary>
        /// Print-size definitions keyed by printer type, then by loaded paper type; stays null when
        /// the JSON file is missing, and is read by Print, GetPrintSizes and GetAllPrintSizes.
        /// </summary>
        private Dictionary<PrinterTypes, Dictionary<PaperTypes, List<PrintSizeModel>>> _printSizeModels;
        /// <summary>
        /// For each paper type, the print-size names preferred for it; GetPrintSizes uses these
        /// lists to steer a size toward the device whose loaded paper prefers it.
        /// </summary>
        private Dictionary<PaperTypes, List<string>> _preferPrintSizes;

        private readonly IImageService _imageService;
        private readonly ILogger _logger;
        private readonly INativeProcessorUnix _processor;
        private readonly IImageFactory _imageFactory;

        /// <summary>
        /// Finish and front media size of the last simplex or duplex job; PrintSimplex compares the
        /// next job against them and waits for two free buffers instead of one when either changed.
        /// </summary>
        private Overcoat _overcoatFinishType;
        private int _mediaSize;

        /// <summary>
        /// Static, so every instance shares it; C# locks are reentrant on the same thread, which
        /// lets Print hold it while calling GetPaperType, GetMediaType and the other locking
        /// members.
        /// </summary>
        private static readonly object _lockObject = new();
        /// <summary>
        /// Raw status codes returned by NativeGetStatus; ConvertToPrinterStatus folds them into
        /// PrinterStatus values, with cooling and standby counted as OK. STATUS_OFFLINE and
        /// STATUS_SYSTEM_ERROR have no case there and fall into STATUS_SYSTEMERR.
        /// </summary>
        protected internal const int STATUS_OFFLINE = -1;
        protected internal const int STATUS_IDLE = 0;
        protected internal const int STATUS_PRINTING = 1;
        protected internal const int STATUS_HEAD_COOLING_DOWN = 500;
        protected internal const int STATUS_COOLING_PAPER = 510;
        protected internal const int STATUS_STANDBY_MODE = 900;
        protected internal const int STATUS_COVER_OPEN = 1000;
        protected internal const int STATUS_NO_SCRAP_BOX = 1010;
        protected internal const int STATUS_PAPER_END = 1100;
        protected internal const int STATUS_RIBBON_END = 1200;
        protected internal const int STATUS_PAPER_JAM = 1300;
        protected internal const int STATUS_RIBBON_ERRORS = 1400;
        protected internal const int STATUS_PAPER_DEFINITION_ERROR = 1500;
        protected internal const int STATUS_DATA_ERROR = 1600;
        protected internal const int STATUS_HEAD_VOLTAGE_ERROR = 2000;
        protected internal const int STATUS_USB_POWER_SUPPLY_ERROR = 2010;
        protected internal const int STATUS_HEAD_POSITION_ERROR = 2100;
        protected internal const int STATUS_POWER_SUPPLY_FUN_STOPPED = 2200;
        protected internal const int STATUS_CUTTER_ERROR = 2300;
        protected internal const int STATUS_PINCH_ROLLER_POSITION_ERROR = 2400;
        protected internal const int STATUS_ABNORMAL_HEAD_TEMPERATURE = 2500;
        protected internal const int STATUS_ABNORMAL_MEDIA_TEMPERATURE = 2600;
        protected internal const int STATUS_ABNORMAL_TEMPERATURE_PAPER = 2610;
        protected internal const int STATUS_RIBBON_TENSION_ERROR = 2700;
        protected internal const int STATUS_RFID_MODULE_ERROR = 2800;
        protected internal const int STATUS_RS422_COMMUNICATION_ERROR = 2900;
        protected internal const int STATUS_SYSTEM_ERROR = 3000;

        /// <summary>
        /// Bytes reserved ahead of the pixel rows in each plane buffer; CreateBitmapHeader writes
        /// it as the pixel-data offset and GetCmyPlane starts its pixel writes at this index.
        /// </summary>
        private readonly int _bitmapHeaderSize = 1088;

        /// <summary>
        /// Initialize is called before the services are stored; it only reads JSON files, so it
        /// needs none of them. The finish starts as Glossy, which PrintSimplex compares against the
        /// first job's finish.
        /// </summary>
        public PrintSystemUnix(IImageService imageService, INativeProcessorUnix processor, IImageFactory imageFactory,
            ILogger<IPrintSystem> logger)
        {
            Initialize();

            _imageService = imageService;
            _processor = processor;
            _logger = logger;
            _imageFactory = imageFactory;

            _overcoatFinishType = Overcoat.Glossy;
        }

        #region IPrintSystem

        /// <summary>
        /// Both loaders skip work when their table already has entries, so calling this again only
        /// retries a table that failed to load or came back empty.
        /// </summary>
        public void Initialize()
        {
            LoadPrintSizeModels();
            LoadPreferredPrintSizes();
        }

        private void LoadPrintSizeModels()
        {
            // Reads the file only while the table is null or empty; if the file does not exist the
            // field keeps whatever value it had.
            if (_printSizeModels == null || _printSizeModels.Count == 0)
            {
                string file = ResourceFileExt.GetResourceFilePath("./Res/PrintSizesUnix.json");
                if (File.Exists(file))
                {
                    // Replaces the whole table in one assignment; entries are not merged with
                    // anything loaded before.
                    _printSizeModels = JsonConvert.DeserializeObject<Dictionary<PrinterTypes, Dictionary<PaperTypes, List<PrintSizeModel>>>>(File.ReadAllText(file));
                }
            }
        }

        private void LoadPreferredPrintSizes()
        {
            if (_preferPrintSizes == null || _preferPrintSizes.Count == 0)
            {
                string file = ResourceFileExt.GetResourceFilePath("./Res/PreferPrintSizes.json");
                if (File.Exists(file))
                {
                    _preferPrintSizes = JsonConvert.DeserializeObject<Dictionary<PaperTypes, List<string>>>(File.ReadAllText(file));
                }
            }
        }

        /// <summary>
        /// Gathers type, serial, firmware, color data version, media, paper, remaining count and
        /// life counter for one device. A device whose status converts to STATUS_SYSTEMERR, which
        /// includes the raw codes -1 and 3000 and any unlisted code, gets null instead of a model.
        /// </summary>
        public PrinterInfoModel GetPrinterInfo(int device)
        {
            lock (_lockObject)
            {
                PrinterInfoModel printerInfo = new();

                printerInfo.DeviceId = device;
                printerInfo.Status = GetPrinterStatusDirect(device);

                if (printerInfo.Status != PrinterStatus.STATUS_SYSTEMERR)
                {
                    // One 256-byte pooled buffer is pinned once and reused for the three string
                    // queries; Rent may hand back a longer array, but the native calls are told
                    // 256 bytes. Each successful call overwrites the previous string, and
                    // PtrToStringAnsi reads up to the first zero byte.
                    int bufferSize = 256;
                    byte[] byteArray = ArrayPool<byte>.Shared.Rent(bufferSize);
                    GCHandle byteHandle = GCHandle.Alloc(byteArray, GCHandleType.Pinned);
                    IntPtr byteArrayPointer = byteHandle.AddrOfPinnedObject();
                    PrinterTypes printerTypes = (PrinterTypes)_processor.NativeGetPrinterType(device);

                    printerInfo.PrinterType = printerTypes.ToString();
                    printerInfo.PrinterTypesValue = printerTypes;

                    if (_processor.NativeGetSerialNo(device, byteArrayPointer, bufferSize))
                    {
                        printerInfo.SerialNumber = Marshal.PtrToStringAnsi(byteArrayPointer);
                    }

                    if (_processor.NativeGetFirmwareVersion(device, byteArrayPointer, bufferSize))
                    {
                        printerInfo.FirmwareVersion = Marshal.PtrToStringAnsi(byteArrayPointer);
                    }

                    if (_processor.NativeGetColorDataVersion(device, byteArrayPointer, bufferSize))
                    {
                        printerInfo.ColorDataVersion = Marshal.PtrToStringAnsi(byteArrayPointer);
                    }

                    // Unpin before the array goes back to the shared pool, so the pool never holds
                    // an array that is still pinned.
                    byteHandle.Free();
                    ArrayPool<byte>.Shared.Return(byteArray);

                    // Media type is resolved from the RFID class for printers other than DS40,
                    // DS80 and RX; the display name then comes from Extensions.GetMediaType for
                    // that printer and media.
                    printerInfo.MediaTypesValue = GetMediaType(device, printerTypes);
                    printerInfo.MediaType = Extensions.GetMediaType(printerTypes, printerInfo.MediaTypesValue);

                    printerInfo.PaperTypesValue = GetPaperType(device);
                    printerInfo.PaperType = Extensions.GetPaperSize(printerInfo.PaperTypesValue.ToString());
                    // Remaining media uses the per-type offset applied in GetMediaCount; the life
                    // counter is returned as the native call reports it.
                    printerInfo.MediaRemaining = GetMediaCount(device, printerTypes);
                    printerInfo.LifeCounter = _processor.NativeGetCounterL(device);

                    // RX reports are refined from the firmware string: the five characters
                    // starting at index 7 are taken as the version, and a major version of 2 or
                    // more names the model RX1HS, otherwise RX1.
                    if (printerTypes == PrinterTypes.RX)
                    {
                        if (!string.IsNullOrEmpty(printerInfo.FirmwareVersion))
                        {
                            string version = printerInfo.FirmwareVersion.Substring(7, 5);
                            int majorVersion = version.GetMajorVersion();
                            if (majorVersion >= 2)
                            {
                                printerInfo.PrinterType = "RX1HS";
                            }
                            else
                            {
                                printerInfo.PrinterType = "RX1";
                            }
                        }
                    }

                    return printerInfo;
                }
            }

            // Reached only when the status check gave STATUS_SYSTEMERR; the lock has already been
            // released here.
            return null;
        }

        /// <summary>
        /// Checks the connection first and returns STATUS_OFFLINE for a disconnected device without
        /// asking for its status, unlike GetPrinterStatusDirect.
        /// </summary>
        public PrinterStatus GetPrinterStatus(int device)
        {
            lock (_lockObject)
            {
                if (_processor.NativeIsDeviceConnected(device))
                {
                    return ConvertToPrinterStatus(_processor.NativeGetStatus(device));
                }
            }

            return PrinterStatus.STATUS_OFFLINE;
        }

        /// <summary>
        /// Queries status with no connection check; GetPrinterInfo and WaitForFreeBuffer use it, so
        /// there a disconnected device shows up only through the converted native code.
        /// </summary>
        public PrinterStatus GetPrinterStatusDirect(int device)
        {
            lock (_lockObject)
            {
                return ConvertToPrinterStatus(_processor.NativeGetStatus(device));
            }
        }

        public bool IsDeviceOnline(int device)
        {
            lock (_lockObject)
            {
                return _processor.NativeIsDeviceConnected(device);
            }
        }

        /// <summary>
        /// Reads the printer type on each call so GetMediaCount can apply the offset that belongs
        /// to that type.
        /// </summary>
        public int GetMediaRemaining(int device)
        {
            lock (_lockObject)
            {
                PrinterTypes printerTypes = (PrinterTypes)_processor.NativeGetPrinterType(device);
                return GetMediaCount(device, printerTypes);
            }
        }

        /// <summary>
        /// Returns an empty string, not null, when the native serial query fails.
        /// </summary>
        public string GetSerialNumber(int device)
        {
            string serialNumber = "";
            lock (_lockObject)
            {
                int bufferSize = 256;
                byte[] byteArray = ArrayPool<byte>.Shared.Rent(bufferSize);
                GCHandle byteHandle = GCHandle.Alloc(byteArray, GCHandleType.Pinned);
                IntPtr byteArrayPointer = byteHandle.AddrOfPinnedObject();

                if (_processor.NativeGetSerialNo(device, byteArrayPointer, bufferSize))
                {
                    serialNumber = Marshal.PtrToStringAnsi(byteArrayPointer);
                }

                byteHandle.Free();
                ArrayPool<byte>.Shared.Return(byteArray);

                return serialNumber;
            }
        }

        /// <summary>
        /// The printer type decides whether the media class is read at all: DS40, DS80 and RX
        /// always report None. Other printers map RFID class 2 to PD, 3 to PP, 1004 to Metallic,
        /// 1023 to Silverpearl, and any other class to SD.
        /// </summary>
        public MediaTypes GetMediaType(int device, PrinterTypes printerTypes)
        {
            lock (_lockObject)
            {
                if (printerTypes is PrinterTypes.DS40 or PrinterTypes.DS80 or PrinterTypes.RX)
                    return MediaTypes.None;
                int classId = _processor.NativeGetRfidMediaClass(device);
                switch (classId)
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
        }

        /// <summary>
        /// Same pinned-buffer pattern as GetSerialNumber; the lot number stays an empty string when
        /// the native call fails.
        /// </summary>
        public string GetMediaLotNo(int device)
        {
            string mediaLotNo = "";
            lock (_lockObject)
            {
                int bufferSize = 256;
                byte[] byteArray = ArrayPool<byte>.Shared.Rent(bufferSize);
                GCHandle byteHandle = GCHandle.Alloc(byteArray, GCHandleType.Pinned);
                IntPtr byteArrayPointer = byteHandle.AddrOfPinnedObject();

                if (_processor.NativeGetMediaLotNo(device, byteArrayPointer, bufferSize))
                {
                    mediaLotNo = Marshal.PtrToStringAnsi(byteArrayPointer);
                }

                byteHandle.Free();
                ArrayPool<byte>.Shared.Return(byteArray);

                return mediaLotNo;
            }
        }

        /// <summary>
        /// Builds, per connected device, the print sizes it may offer. Each device gets the sizes
        /// defined for its printer type and loaded paper, minus sizes that another loaded paper
        /// type lists as preferred, unless its own paper also prefers them. Returns null when no
        /// device is found; a device whose printer or paper has no definitions is left out of the
        /// result.
        /// </summary>
        public Dictionary<int, DevicePrintSizeModel> GetPrintSizes()
        {
            lock (_lockObject)
            {
                Dictionary<int, PrinterTypes> printers = GetPrinters();
                if (printers == null) return null;

                Dictionary<int, DevicePrintSizeModel> printSizes = new();
                Dictionary<PaperTypes, List<string>> availablePrintSizes = new();
                Dictionary<int, Dictionary<PrinterTypes, PaperTypes>>
                    devicePaperTypes = new();

                // First pass: record each device's printer and paper, and collect the
                // preferred-size lists of only the paper types actually loaded, once per paper
                // type.
                foreach (int device in printers.Keys)
                {
                    PaperTypes paperType = GetPaperType(device);
                    devicePaperTypes.Add(device, new Dictionary<PrinterTypes, PaperTypes>());
                    devicePaperTypes[device].Add(printers[device], paperType);
                    if (!availablePrintSizes.ContainsKey(paperType) && _preferPrintSizes != null &&
                        _preferPrintSizes.ContainsKey(paperType))
                    {
                        availablePrintSizes.Add(paperType, _preferPrintSizes[paperType]);
                    }
                }

                // Second pass: walk every size defined for the device's printer and paper. The
                // inner loop over printer types runs once per device, since each device's map
                // holds a single entry.
                foreach (int device in devicePaperTypes.Keys)
                {
                    foreach (PrinterTypes printerType in devicePaperTypes[device].Keys)
                    {
                        if (_printSizeModels.ContainsKey(printerType) &&
                            _printSizeModels[printerType].ContainsKey(devicePaperTypes[device][printerType]))
                        {
                            foreach (PrintSizeModel printSizeModel in
                                     _printSizeModels[printerType][devicePaperTypes[device][printerType]])
                            {
                                // The device entry is created on the first defined size, so a
                                // device with an empty size list gets no entry; the serial number
                                // is fetched here, once per device.
                                if (!printSizes.ContainsKey(device))
                                {
                                    printSizes.Add(device, new DevicePrintSizeModel
                                    {
                                        PrinterTypes = printerType,
                                        SerialNumber = GetSerialNumber(device),
                                        PrintSizeModels = new List<PrintSizeModel>()
                                    });
                                }

                                // A size preferred by this device's own paper is always kept,
                                // deduplicated by PrintSize name.
                                if (availablePrintSizes.ContainsKey(devicePaperTypes[device][printerType]) &&
                                    availablePrintSizes[devicePaperTypes[device][printerType]].Contains(
                                        printSizeModel.PrintSize))
                                {
                                    if (!(printSizes[device].PrintSizeModels.Any(
                                            x => x.PrintSize == printSizeModel.PrintSize)))
                                    {
                                        printSizes[device].PrintSizeModels.Add(printSizeModel);
                                    }
                                }
                                else
                                {
                                    // Otherwise the size is kept only if no other loaded paper
                                    // prefers it. Example: device 0 holds paper P and device 1
                                    // holds paper Q; a size listed in Q's preferred list but not
                                    // in P's is dropped from device 0 even when P's definitions
                                    // include it, leaving it to device 1.
                                    bool isPrintSizeContainedInTypes = false;
                                    foreach (PaperTypes pType in availablePrintSizes.Keys)
                                    {
                                        if (pType != devicePaperTypes[device][printerType] &&
                                            availablePrintSizes[pType].Contains(printSizeModel.PrintSize))
                                        {
                                            isPrintSizeContainedInTypes = true;
                                        }
                                    }

                                    if (!isPrintSizeContainedInTypes &&
                                        !(printSizes[device].PrintSizeModels.Any(x =>
                                            x.PrintSize == printSizeModel.PrintSize)))
                                    {
                                        printSizes[device].PrintSizeModels.Add(printSizeModel);
                                    }
                                }
                            }
                        }
                    }
                }
                
                return printSizes;
            }
        }

        /// <summary>
        /// Lists every defined size across all printers and papers, skipping names that contain an
        /// underscore and keeping the first model seen for each PrintSize name. It reads the table
        /// without taking the lock.
        /// </summary>
        public List<PrintSizeModel> GetAllPrintSizes()
        {
            List<PrintSizeModel> printSizeModels = new();
            
            foreach (PrinterTypes printerType in _printSizeModels.Keys)
            {
                foreach (PaperTypes paperType in _printSizeModels[printerType].Keys)
                {
                    List<PrintSizeModel> printSizes = _printSizeModels[printerType][paperType].Where(x => !x.PrintSize.Contains("_")).ToList();
                    printSizeModels.AddRange(printSizes.Where(printSizeModel => !printSizeModels.Any(x => x.PrintSize == printSizeModel.PrintSize)));
                }
            }

            return printSizeModels;
        }

        /// <summary>
        /// Prints a batch that shares the first job's print size, layout, copies and finish. It
        /// validates printer, paper and size, applies any layout override to a clone of the size
        /// model, loads and fits each image, and hands off to the panorama, simplex or duplex path.
        /// The whole call holds the lock, then forces a full collection and sleeps one second
        /// before releasing it.
        /// </summary>
        public bool Print(int device, List<PrintJobModel> printJobModels, PrintLayoutModel printLayoutModel)
        {
            bool success = false;

            lock (_lockObject)
            {
                try
                {
                    // The first job is the reference: its PrintSize selects the size model and its
                    // ImageLayout overrides the layout for the whole batch. An empty list throws
                    // here and ends in the catch as a failed print.
                    PrintJobModel printJobModel = printJobModels[0];
                    _logger.LogInformation($"Print {printJobModel.Id}: {printJobModel.PrintSize}");

                    // Printer type and paper are stamped on every job before the checks, so even
                    // rejected jobs carry them.
                    PrinterTypes printerTypes = (PrinterTypes)_processor.NativeGetPrinterType(device);
                    foreach (PrintJobModel jobModel in printJobModels)
                    {
                        jobModel.PrinterType = printerTypes.ToString();
                    }

                    // Each rejection marks all jobs Failed and returns without the collection and
                    // pause at the end.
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

                    // GetPaperType returns 0 for an unknown media code, and that value is then
                    // looked up like any other paper type.
                    PaperTypes paperTypes = GetPaperType(device);
                    string paperSize = Extensions.GetPaperSize(paperTypes.ToString());
                    foreach (PrintJobModel jobModel in printJobModels)
                    {
                        jobModel.PaperType = paperSize;
                    }

                    if (!_printSizeModels[printerTypes].ContainsKey(paperTypes))
                    {
                        _logger.LogError($"Unsupported media type {paperTypes}");
                        UpdatePrintJobStatus(printJobModels, ImageStatus.Failed);
                        return false;
                    }

                    // Sizes are matched by name against the first job only; later jobs in the
                    // batch are printed with this same model.
                    PrintSizeModel printSizeModel = _printSizeModels[printerTypes][paperTypes]
                        .FirstOrDefault(x => x.PrintSize == printJobModel.PrintSize);
                    if (printSizeModel == null)
                    {
                        _logger.LogError($"Unsupported print size {printJobModel.PrintSize} for this media {paperTypes}");
                        UpdatePrintJobStatus(printJobModels, ImageStatus.Failed);
                        return false;
                    }

                    // A per-job layout wins over the printLayoutModel layout; either way the model
                    // is cloned before any layout is written, and the writes go through the clone
                    // instead of the model taken from _printSizeModels.
                    if (printJobModel.ImageLayout != null)
                    {
                        printSizeModel = printSizeModel.Clone();
                        printSizeModel.PrintPanelFront.PrintDefinition.ImageLayout = printJobModel.ImageLayout;
                        if (printSizeModel.PrintPanelBack != null)
                        {
                            printSizeModel.PrintPanelBack.PrintDefinition.ImageLayout = printJobModel.ImageLayout;
                        }
                    }
                    else if (printLayoutModel != null && printLayoutModel.ImageLayout != null)
                    {
                        printSizeModel = printSizeModel.Clone();
                        printSizeModel.PrintPanelFront.PrintDefinition.ImageLayout = printLayoutModel.ImageLayout;
                        if (printSizeModel.PrintPanelBack != null)
                        {
                            printSizeModel.PrintPanelBack.PrintDefinition.ImageLayout = printLayoutModel.ImageLayout;
                        }

                        // Multi-cut layouts are applied only through printLayoutModel; a missing
                        // multi-cut definition is created empty just to carry the layout, and the
                        // back panel gets the same layouts when it exists.
                        if (printLayoutModel.ImageLayoutMultiCut != null)
                        {
                            if (printSizeModel.PrintPanelFront.PrintDefinitionMultiCut == null)
                            {
                                printSizeModel.PrintPanelFront.PrintDefinitionMultiCut = new PrintDefinitionModel();
                            }

                            printSizeModel.PrintPanelFront.PrintDefinitionMultiCut.ImageLayout =
                                printLayoutModel.ImageLayoutMultiCut;
                            if (printSizeModel.PrintPanelBack != null)
                            {
                                if (printSizeModel.PrintPanelBack.PrintDefinitionMultiCut == null)
                                {
                                    printSizeModel.PrintPanelBack.PrintDefinitionMultiCut = new PrintDefinitionModel();
                                }

                                printSizeModel.PrintPanelBack.PrintDefinitionMultiCut.ImageLayout =
                                    printLayoutModel.ImageLayoutMultiCut;
                            }
                        }

                        if (printLayoutModel.ImageLayoutMultiCut2 != null)
                        {
                            if (printSizeModel.PrintPanelFront.PrintDefinitionMultiCut2 == null)
                            {
                                printSizeModel.PrintPanelFront.PrintDefinitionMultiCut2 = new PrintDefinitionModel();
                            }

                            printSizeModel.PrintPanelFront.PrintDefinitionMultiCut2.ImageLayout =
                                printLayoutModel.ImageLayoutMultiCut2;
                            if (printSizeModel.PrintPanelBack != null)
                            {
                                if (printSizeModel.PrintPanelBack.PrintDefinitionMultiCut2 == null)
                                {
                                    printSizeModel.PrintPanelBack.PrintDefinitionMultiCut2 = new PrintDefinitionModel();
                                }

                                printSizeModel.PrintPanelBack.PrintDefinitionMultiCut2.ImageLayout =
                                    printLayoutModel.ImageLayoutMultiCut2;
                            }
                        }
                    }

                    // Panoramic sizes print each job separately; success ends up as the result of
                    // the last job sent, and a job whose image fails to load is marked Failed
                    // without changing it.
                    if (Extensions.IsPanoramic(printSizeModel.PrintSize))
                    {
                        MediaTypes mediaTypes = GetMediaType(device, printerTypes);
                        for (int i = 0; i < printJobModels.Count; i++)
                        {
                            ImageInfoModel info = _imageService.GetImageInfo(printJobModels[i].ImageFilename);
                            // Panoramas always use the exact layout for the crop dimensions,
                            // whatever the job's ImageLayoutExact flag says.
                            GetCropDimensions(true, printSizeModel, printSizeModel.PrintPanelFront, out int width,
                                out int height);
                            printJobModels[i].Image = printJobModels[i].LoadImage(_imageService,
                                printJobModels[i].ImageFilename, width, height, false);
                            if (printJobModels[i].Image != null)
                            {
                                // Sources that are taller than wide, judged from the file's
                                // reported size, are turned 270 degrees before the panorama is
                                // divided.
                                if (info.Width < info.Height)
                                {
                                    printJobModels[i].Image.Rotate(270);
                                }

                                success = PrintPano(device, printJobModels[i], printSizeModel, printerTypes, mediaTypes);
                            }
                            else
                            {
                                printJobModels[i].Status = ImageStatus.Failed;
                            }
                        }
                    }
                    else
                    {
                        // Duplex is decided by the size name, and it decides both whether fronts
                        // are rotated and whether backs are loaded.
                        bool isDuplex = Extensions.IsDuplex(printSizeModel.PrintSize);

                        // For the photobook size the front and back file names of every job are
                        // swapped before any image is loaded.
                        if (printSizeModel.PrintSize == PrintSize.s8x10P5_Photobook.ToString())
                        {
                            for (int i = 0; i < printJobModels.Count; i++)
                            {
                                string filename = printJobModels[i].ImageFilename;
                                printJobModels[i].ImageFilename = printJobModels[i].ImageFilenameBack;
                                printJobModels[i].ImageFilenameBack = filename;
                            }
                        }

                        List<IImage> imagePartialMattes = new();
                        // Front pass: each image is loaded at the crop size, its matte (if any) is
                        // fitted to the same panel, duplex fronts are rotated by the file's
                        // orientation value, and the image is fitted to the front panel.
                        for (int i = 0; i < printJobModels.Count; i++)
                        {
                            ImageInfoModel info = _imageService.GetImageInfo(printJobModels[i].ImageFilename);
                            GetCropDimensions(printJobModels[i].ImageLayoutExact, printSizeModel,
                                printSizeModel.PrintPanelFront, out int width, out int height);
                            printJobModels[i].Image = printJobModels[i].LoadImage(_imageService,
                                printJobModels[i].ImageFilename, width, height, false);
                            if (printJobModels[i].Image != null)
                            {
                                // The matte is fetched after the image is loaded, because
                                // GetPartialMatteImage picks the square, landscape or portrait
                                // matte from the loaded image's dimensions.
                                IImage partialMatte = GetPartialMatteImage(printJobModels[i]);
                                if (partialMatte != null)
                                {
                                    imagePartialMattes.Add(partialMatte);
                                    // The matte is fitted with the same panel and exact-layout
                                    // flag as its image, so both are resized to the same layout
                                    // width and height.
                                    ProcessImage(partialMatte, printSizeModel, printSizeModel.PrintPanelFront,
                                        ImageOrientation.Undefined, printJobModels[i].ImageLayoutExact);
                                }

                                if (isDuplex)
                                {
                                    // Only duplex fronts are turned by the file's orientation
                                    // value before fitting; simplex fronts are not.
                                    _imageService.Rotate(printJobModels[i].Image, info.Orientation);
                                }

                                ProcessImage(printJobModels[i].Image, printSizeModel, printSizeModel.PrintPanelFront,
                                    ImageOrientation.Undefined, printJobModels[i].ImageLayoutExact);
                            }
                            else
                            {
                                printJobModels[i].Status = ImageStatus.Failed;
                            }
                        }

                        // Only jobs whose front image loaded reach PrintSimplex, so jobs marked
                        // Failed above are left out of its status updates.
                        if (!isDuplex)
                        {
                            success = PrintSimplex(device, printJobModels.Where(x => x.Image != null).ToList(),
                                printSizeModel, printerTypes, imagePartialMattes);
                        }
                        else
                        {
                            // Back pass for duplex: jobs without a back file or already Failed are
                            // skipped, so they have no ImageBack and are filtered out of
                            // PrintDuplex. The back orientation passed to ProcessImage is judged
                            // after the rotation, so the panel's extra Rotate applies only when it
                            // matches.
                            for (int i = 0; i < printJobModels.Count; i++)
                            {
                                if (string.IsNullOrEmpty(printJobModels[i].ImageFilenameBack) ||
                                    printJobModels[i].Status == ImageStatus.Failed) continue;

                                ImageInfoModel info = _imageService.GetImageInfo(printJobModels[i].ImageFilenameBack);
                                GetCropDimensions(printJobModels[i].ImageLayoutExact, printSizeModel,
                                    printSizeModel.PrintPanelBack, out int width, out int height);
                                printJobModels[i].ImageBack = printJobModels[i].LoadImage(_imageService,
                                    printJobModels[i].ImageFilenameBack, width, height, false);
                                if (printJobModels[i].ImageBack != null)
                                {
                                    _imageService.Rotate(printJobModels[i].ImageBack, info.Orientation);
                                    ImageOrientation orientation =
                                        printJobModels[i].ImageBack.Width > printJobModels[i].ImageBack.Height
                                            ? ImageOrientation.Landscape
                                            : ImageOrientation.Portrait;
                                    ProcessImage(printJobModels[i].ImageBack, printSizeModel,
                                        printSizeModel.PrintPanelBack, orientation, printJobModels[i].ImageLayoutExact);
                                }
                                else
                                {
                                    printJobModels[i].Status = ImageStatus.Failed;
                                }
                            }

                            success = PrintDuplex(device,
                                printJobModels.Where(x => x.Image != null && x.ImageBack != null).ToList(),
                                printSizeModel, printerTypes, paperTypes);
                        }

                        // Matte images are released after the send in both the simplex and the
                        // duplex path.
                        foreach (IImage imagePartialMatte in imagePartialMattes)
                        {
                            imagePartialMatte.Dispose();
                        }
                    }

                    // Front and back images are disposed after every path; the null-conditional
                    // calls cover jobs whose images never loaded.
                    foreach (PrintJobModel jobModel in printJobModels)
                    {
                        jobModel?.Image?.Dispose();
                        jobModel?.ImageBack?.Dispose();
                    }
                }
                catch (Exception ex)
                {
                    _logger.LogError($"PrintSystemUnix:Print() exception {ex}");
                    foreach (PrintJobModel jobModel in printJobModels)
                    {
                        jobModel?.Image?.Dispose();
                        jobModel?.ImageBack?.Dispose();
                    }

                    UpdatePrintJobStatus(printJobModels, ImageStatus.Failed);
                    return false;
                }

                // Runs only after a normal pass through the try; the lock is still held, so any
                // other caller waits through the full collection and the one-second pause.
                GC.Collect(2);
                Thread.Sleep(1000);
            }

            return success;
        }

        /// <summary>
        /// Returns how many images one sheet of the front panel holds. If the main definition
        /// requires images, the multi-cut definition's count wins when present; otherwise the count
        /// is inferred: 3 with MultiCut2, 2 with MultiCut, else 1. Example: ImagesRequired 0 with
        /// only MultiCut defined gives 2.
        /// </summary>
        public int GetMulticutImageCount(PrintSizeModel printSizeModel)
        {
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
        /// With skipUpdatFailed set, jobs already Failed keep that status, so a batch-level
        /// SentToPrinter does not hide per-job load failures.
        /// </summary>
        public void UpdatePrintJobStatus(List<PrintJobModel> printJobModels, ImageStatus status,
            bool skipUpdatFailed = false)
        {
            foreach (PrintJobModel printJobModel in printJobModels)
            {
                if (skipUpdatFailed && printJobModel.Status == ImageStatus.Failed) continue;
                printJobModel.Status = status;
            }
        }

        /// <summary>
        /// Gives the size an image is loaded at: the panel's exact or normal layout, with width and
        /// height swapped when the layout's orientation disagrees with the size model's. Example:
        /// ImageWidth 6, ImageHeight 4 and a 1200 by 1800 layout yield width 1800, height 1200. A
        /// square model never swaps.
        /// </summary>
        private void GetCropDimensions(bool imageLayoutExact, PrintSizeModel printSizeModel,
            PrintPanelModel printPanelModel, out int width, out int height)
        {
            SizeModel imageLayout = GetImageLayout(imageLayoutExact, printPanelModel);

            width = (int)imageLayout.Width;
            height = (int)imageLayout.Height;

            if ((printSizeModel.ImageWidth > printSizeModel.ImageHeight && width < height) ||
                (printSizeModel.ImageWidth < printSizeModel.ImageHeight && width > height))
            {
                width = (int)imageLayout.Height;
                height = (int)imageLayout.Width;
            }
        }

        /// <summary>
        /// Sends front-only jobs that all share the first job's size and settings. The 2x6 size
        /// first stacks images in pairs onto taller images. Multiple copies of a multi-cut size are
        /// packed several per sheet from the first image; otherwise all images go out as one layout
        /// with the first job's copy count.
        /// </summary>
        private bool PrintSimplex(int device, List<PrintJobModel> printJobModels, PrintSizeModel printSizeModel,
            PrinterTypes printerTypes, List<IImage> imagePartialMattes)
        {
            int size;
            // When every job failed to load the list is empty; nothing is sent and the caller gets
            // false.
            if (!printJobModels.Any()) return false;
            PrintJobModel printJobModel = printJobModels.First();
            // Images follow the job order; the first job alone supplies the copy count, finish,
            // ICM file and layout flag.
            List<IImage> images = printJobModels.Select(x => x.Image).ToList();
            List<IImage> combinedImages = new List<IImage>();
            List<IImage> combinedImagePartialMattes = new List<IImage>();
            int imagesCount = images.Count;
            int imagePartialMattesCount = imagePartialMattes.Count;
            int copies = printJobModel.Copies;
            // 2x6 stacks images two by two: 1 or 2 images become one combined image, 3 or more
            // become two, the second holding every image after the first two. Copies become the
            // largest count among the jobs. The mattes are stacked the same way and the originals
            // disposed.
            if (printSizeModel.PrintSize == PrintSize.s2x6.ToString())
            {
                if (imagesCount is 1 or 2)
                {
                    combinedImages.Add(CombineImages(images));
                }
                else if (imagesCount > 2)
                {
                    combinedImages.Add(CombineImages(images.Take(2).ToList()));
                    combinedImages.Add(CombineImages(images.Skip(2).ToList()));
                }

                images.Clear();
                images.AddRange(combinedImages);
                imagesCount = images.Count;

                copies = printJobModels.Select(x => x.Copies).Max();

                if (imagePartialMattesCount is 1 or 2)
                {
                    combinedImagePartialMattes.Add(CombineImages(imagePartialMattes));
                }
                else if (imagePartialMattesCount > 2)
                {
                    combinedImagePartialMattes.Add(CombineImages(imagePartialMattes.Take(2).ToList()));
                    combinedImagePartialMattes.Add(CombineImages(imagePartialMattes.Skip(2).ToList()));
                }

                foreach (var imagePartialMatte in imagePartialMattes)
                {
                    imagePartialMatte.Dispose();
                }

                imagePartialMattes.Clear();
                imagePartialMattes.AddRange(combinedImagePartialMattes);
                imagePartialMattesCount = imagePartialMattes.Count;
            }

            int imageCount = GetSimplexMedia(imagesCount, printSizeModel, out int mediaFront);
            int bufferCount = 1;

            // Two free buffers are awaited instead of one when the finish or front media size
            // differs from the previous simplex or duplex job; the new values are stored before
            // the wait, so they change even if the wait fails.
            if (printJobModel.OvercoatFinishType != _overcoatFinishType || mediaFront != _mediaSize)
            {
                bufferCount = 2;
            }

            _overcoatFinishType = printJobModel.OvercoatFinishType;
            _mediaSize = mediaFront;

            // A printer error during the wait marks every job Failed and nothing is sent.
            if (!WaitForFreeBuffer(device, bufferCount))
            {
                UpdatePrintJobStatus(printJobModels, ImageStatus.Failed);
                return false;
            }

            // Copy packing: a single image is repeated across the slots of a multi-cut sheet. Only
            // the first image and the first matte are used in this branch.
            if (copies > 1 && GetMulticutImageCount(printSizeModel) > 1)
            {
                IImage image = null;
                List<IImage> imageList = new();

                // image stays null without a matte; GetMultiCutSingleImage then returns null and
                // GetPrintImages gets an empty list, so SendSimplex skips the matte pass.
                if (imagePartialMattesCount > 0)
                {
                    image = imagePartialMattes.First();
                    imageList.Add(image);
                }

                // When IsUnusedRibbon reports true on DS620 or DS820, one copy is printed alone on
                // the base media first and taken off the count.
                if (printerTypes is PrinterTypes.DS620 or PrinterTypes.DS820 && IsUnusedRibbon(device))
                {
                    imageCount = GetSimplexMedia(1, printSizeModel, out mediaFront);

                    // single copies of first one must be sent
                    List<byte[]> partialMatteData = GetPrintImages(printJobModel, imageList,
                        printSizeModel.PrintPanelFront, imageCount, out size, "none");
                    List<byte[]> imageFrontData = GetPrintImages(printJobModel, new() { images.First() },
                        printSizeModel.PrintPanelFront, imageCount, out size, printJobModel.IcmFile);

                    SendSimplex(device, printJobModel, printSizeModel, printerTypes, imageFrontData, partialMatteData,
                        mediaFront, 1, size);
                    copies--;
                }

                // multi copies of first one must be sent
                imageCount = GetSimplexMedia(copies, printSizeModel, out mediaFront);

                int copiesMod = copies % imageCount;
                copies /= imageCount;

                // Full sheets go out in one send with the quantity set to the sheet count.
                if (copies > 0 && WaitForFreeBuffer(device, 1))
                {
                    List<byte[]> partialMatteData =
                        GetMultiCutSingleImage(printJobModel, image, printSizeModel.PrintPanelFront, imageCount,
                            out size, "none");
                    List<byte[]> imageFrontData = GetMultiCutSingleImage(printJobModel, images.First(),
                        printSizeModel.PrintPanelFront, imageCount, out size, printJobModel.IcmFile);

                    SendSimplex(device, printJobModel, printSizeModel, printerTypes, imageFrontData, partialMatteData,
                        mediaFront, copies, size);
                }

                // A leftover of 2 or more is printed as one smaller multi-cut sheet; a leftover of
                // exactly 1 goes through GetPrintImages on the base layout, like the unused-ribbon
                // copy.
                if (copiesMod > 1 && WaitForFreeBuffer(device, 1))
                {
                    imageCount = GetSimplexMedia(copiesMod, printSizeModel, out mediaFront);

                    List<byte[]> partialMatteData =
                        GetMultiCutSingleImage(printJobModel, image, printSizeModel.PrintPanelFront, imageCount,
                            out size, "none");
                    List<byte[]> imageFrontData = GetMultiCutSingleImage(printJobModel, images.First(),
                        printSizeModel.PrintPanelFront, imageCount, out size, printJobModel.IcmFile);

                    SendSimplex(device, printJobModel, printSizeModel, printerTypes, imageFrontData, partialMatteData,
                        mediaFront, 1, size);
                }
                else if (copiesMod > 0 && WaitForFreeBuffer(device, 1))
                {
                    imageCount = GetSimplexMedia(copiesMod, printSizeModel, out mediaFront);

                    // single copies of first one must be sent
                    List<byte[]> partialMatteData = GetPrintImages(printJobModel, imageList,
                        printSizeModel.PrintPanelFront, imageCount, out size, "none");
                    List<byte[]> imageFrontData = GetPrintImages(printJobModel, new() { images.First() },
                        printSizeModel.PrintPanelFront, imageCount, out size, printJobModel.IcmFile);

                    SendSimplex(device, printJobModel, printSizeModel, printerTypes, imageFrontData, partialMatteData,
                        mediaFront, 1, size);
                }
            }
            else
            {
                // Non-packed path: all images are laid out on one sheet whose media comes from
                // GetSimplexMedia for the image count, and the printer repeats it
                // printJobModel.Copies times. size ends up from the front data, which is computed
                // second.
                List<byte[]> partialMatteData = GetPrintImages(printJobModel, imagePartialMattes,
                    printSizeModel.PrintPanelFront, imageCount, out size, "none");
                List<byte[]> imageFrontData =
                    GetPrintImages(printJobModel, images, printSizeModel.PrintPanelFront, imageCount, out size, printJobModel.IcmFile);

                SendSimplex(device, printJobModel, printSizeModel, printerTypes, imageFrontData, partialMatteData,
                    mediaFront, printJobModel.Copies, size);
            }

            // Only SentToPrinter is set here; jobs marked Failed keep that status.
            UpdatePrintJobStatus(printJobModels, ImageStatus.SentToPrinter, true);

            // The combined 2x6 images are released here; the per-job images are disposed by Print.
            foreach (IImage combinedImage in combinedImages)
            {
                combinedImage.Dispose();
            }

            foreach (IImage combinedImagePartialMatte in combinedImagePartialMattes)
            {
                combinedImagePartialMatte.Dispose();
            }

            return true;
        }

        /// <summary>
        /// Sends one sheet layout: printer setup, quantity and media size, then the optional matte
        /// planes followed by the image planes. The front list must hold the three planes, and
        /// anything shorter ends the call before setup. The plane arrays are unpinned and returned
        /// to the pool here, so callers must not reuse them.
        /// </summary>
        private void SendSimplex(int device, PrintJobModel printJobModel, PrintSizeModel printSizeModel,
            PrinterTypes printerTypes, List<byte[]> dataFronts, List<byte[]> dataPartialMattes, int mediaFront,
            int copies, int size)
        {
            if (dataFronts == null || dataFronts.Count < 3) return;

            SetupPrinter(device, printerTypes, printJobModel, printSizeModel);

            _processor.NativeSetQTY(device, copies);
            _processor.NativeSetMediaSize(device, mediaFront);

            // The matte planes go first at the same media size, and the media size is set again
            // before the image planes are sent.
            if (dataPartialMattes != null)
            {
                List<GCHandle> pmHandles = GetImageHandles(dataPartialMattes);
                _processor.NativeSendImageData(device, pmHandles[0].AddrOfPinnedObject(),
                    pmHandles[1].AddrOfPinnedObject(),
                    pmHandles[2].AddrOfPinnedObject(), size);
                _processor.NativeSetMediaSize(device, mediaFront);
                FreeHandles(pmHandles);
                ReturnShare(dataPartialMattes);
            }

            List<GCHandle> handles = GetImageHandles(dataFronts);
            _processor.NativeSendImageData(device, handles[0].AddrOfPinnedObject(), handles[1].AddrOfPinnedObject(),
                handles[2].AddrOfPinnedObject(), size);

            _logger.LogInformation(
                $"Sent {printJobModel.Id} ({copies}): {printJobModel.PrintSize} ({mediaFront})");

            FreeHandles(handles);
            ReturnShare(dataFronts);
        }

        /// <summary>
        /// Maps a number of images to images per sheet and the front media size. Example: 2 images
        /// with MultiCut give 2 and its media; 4 images with MultiCut2 give 3; 4 images with only
        /// MultiCut give 2; when the needed definition is missing the result is 1 with the base
        /// media.
        /// </summary>
        private int GetSimplexMedia(int imageCount, PrintSizeModel printSizeModel, out int mediaFront)
        {
            int imgCount = 1;
            mediaFront = printSizeModel.PrintPanelFront.PrintDefinition.PrintMediaSize;

            if (imageCount == 2)
            {
                if (printSizeModel.PrintPanelFront.PrintDefinitionMultiCut != null)
                {
                    mediaFront = printSizeModel.PrintPanelFront.PrintDefinitionMultiCut.PrintMediaSize;
                    imgCount = 2;
                }
            }
            else if (imageCount > 2)
            {
                if (printSizeModel.PrintPanelFront.PrintDefinitionMultiCut2 != null)
                {
                    mediaFront = printSizeModel.PrintPanelFront.PrintDefinitionMultiCut2.PrintMediaSize;
                    imgCount = 3;
                }
                else
                {
                    if (printSizeModel.PrintPanelFront.PrintDefinitionMultiCut != null)
                    {
                        mediaFront = printSizeModel.PrintPanelFront.PrintDefinitionMultiCut.PrintMediaSize;
                        imgCount = 2;
                    }
                }
            }

            return imgCount;
        }

        /// <summary>
        /// Picks the matte file whose shape matches the job's image and loads it as RGBA, recording
        /// the chosen file on the job. Returns null when the job has no matte, no matching file
        /// exists or loading throws.
        /// </summary>
        private IImage GetPartialMatteImage(PrintJobModel printJobModel)
        {
            if (printJobModel.PartialMatte == null) return null;
            try
            {
                IImage image = null;
                ImageInfoModel info = _imageService.GetImageInfo(printJobModel.ImageFilename);
                int width = info.Width;
                int height = info.Height;
                // Dimensions come from the loaded image when there is one, with width and height
                // swapped for orientation values 6 and 8; otherwise the file's reported size is
                // used.
                if (printJobModel.Image != null)
                {
                    if (info.Orientation is 6 or 8)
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

                // At most one of the three shape tests can pass, since they compare width and
                // height as equal, greater and smaller; a shape whose file is empty or missing
                // gives no matte.
                if ((width == height) && !string.IsNullOrEmpty(printJobModel.PartialMatte.SquareFile) &&
                    File.Exists(printJobModel.PartialMatte.SquareFile))
                {
                    image = _imageFactory.Create(printJobModel.PartialMatte.SquareFile, PixelFormat.Rgba);
                    printJobModel.AppliedPartialMatteFilename = printJobModel.PartialMatte.SquareFile;
                }

                if (width > height && !string.IsNullOrEmpty(printJobModel.PartialMatte.LandscapeFile) &&
                    File.Exists(printJobModel.PartialMatte.LandscapeFile))
                {
                    image = _imageFactory.Create(printJobModel.PartialMatte.LandscapeFile, PixelFormat.Rgba);
                    printJobModel.AppliedPartialMatteFilename = printJobModel.PartialMatte.LandscapeFile;
                }

                if (width < height && !string.IsNullOrEmpty(printJobModel.PartialMatte.PortraitFile) &&
                    File.Exists(printJobModel.PartialMatte.PortraitFile))
                {
                    image = _imageFactory.Create(printJobModel.PartialMatte.PortraitFile, PixelFormat.Rgba);
                    printJobModel.AppliedPartialMatteFilename = printJobModel.PartialMatte.PortraitFile;
                }

                // The matte is turned to follow the orientation value: 3 by 180 degrees, 6 by 270,
                // 8 by 90; other values leave it as loaded.
                if (image != null)
                {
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
                _logger.LogError($"Failed to get partial matte {ex}");
            }

            return null;
        }

        /// <summary>
        /// Sends front and back jobs with the first job's settings, always waiting for two free
        /// buffers first. Multiple copies of a multi-cut size repeat the first job's front and back
        /// across the slots of a sheet; otherwise all pairs share one sheet layout.
        /// </summary>
        private bool PrintDuplex(int device, List<PrintJobModel> printJobModels, PrintSizeModel printSizeModel,
            PrinterTypes printerTypes, PaperTypes paperTypes)
        {
            if (!printJobModels.Any()) return false;

            int size;
            List<int> printAdjustFront = null;
            List<int> printAdjustBack = null;
            PrintJobModel printJobModel = printJobModels.First();
            // The sheet layout is first chosen from the number of jobs; the finish and media are
            // stored for the next PrintSimplex comparison.
            int imageCount = GetDuplexMedia(printJobModels.Count, printSizeModel, out int mediaFront, out int mediaBack);

            _overcoatFinishType = printJobModel.OvercoatFinishType;
            _mediaSize = mediaFront;

            if (!WaitForFreeBuffer(device, 2))
            {
                UpdatePrintJobStatus(printJobModels, ImageStatus.Failed);
                return false;
            }

            // Same packing as PrintSimplex. Example with MultiCut on both panels only: 5 copies
            // give 2 per sheet, 2 full sheets and 1 left over, which is sent through
            // GetPrintImages on the base layout.
            if (printJobModel.Copies > 1 && GetMulticutImageCount(printSizeModel) > 1)
            {
                // imageCount here depends on the copy count, not on the number of jobs.
                imageCount = GetDuplexMedia(printJobModel.Copies, printSizeModel, out mediaFront, out mediaBack);
                int copiesMod = printJobModel.Copies % imageCount;
                int copies = printJobModel.Copies / imageCount;

                if (copies > 0)
                {
                    // Full sheets repeat the first job's front and back in every slot, and
                    // SendDuplex sends as many front-back pairs as there are sheets.
                    List<byte[]> imageFrontData = GetMultiCutSingleImage(printJobModel, printJobModel.Image,
                        printSizeModel.PrintPanelFront, imageCount, out size, printJobModel.IcmFile);
                    List<byte[]> imageBackData = GetMultiCutSingleImage(printJobModel, printJobModel.ImageBack,
                        printSizeModel.PrintPanelBack, imageCount, out size, printJobModel.IcmFile);
                    SendDuplex(device, printJobModel, printSizeModel, printerTypes, imageFrontData, imageBackData,
                        mediaFront, mediaBack, copies, size);
                }

                if (copiesMod > 1 && WaitForFreeBuffer(device, 2))
                {
                    imageCount = GetDuplexMedia(copiesMod, printSizeModel, out mediaFront, out mediaBack);

                    // For the 4x8 duplex size on 8x12 paper with two images per sheet, slot Y
                    // positions are shifted: the front by -8 and 34, the back by 0 and 40.
                    // Example: a second front slot at Y 1200 is drawn at Y 1234.
                    if (printJobModel.PrintSize == PrintSize.s4x8_Duplex.ToString() && paperTypes == PaperTypes.CSP_8X12 &&
                        imageCount == 2)
                    {
                        printAdjustFront = new() { -8, 34 };
                        printAdjustBack = new() { 0, 40 };
                    }

                    List<byte[]> imageFrontData = GetMultiCutSingleImage(printJobModel, printJobModel.Image,
                        printSizeModel.PrintPanelFront, imageCount, out size, printJobModel.IcmFile, printAdjustFront);
                    List<byte[]> imageBackData = GetMultiCutSingleImage(printJobModel, printJobModel.ImageBack,
                        printSizeModel.PrintPanelBack, imageCount, out size, printJobModel.IcmFile, printAdjustBack);
                    SendDuplex(device, printJobModel, printSizeModel, printerTypes, imageFrontData, imageBackData,
                        mediaFront, mediaBack, 1, size);
                }
                else if (copiesMod > 0 && WaitForFreeBuffer(device, 2))
                {
                    // A single leftover copy is laid out on the base layout of each panel.
                    imageCount = GetDuplexMedia(copiesMod, printSizeModel, out mediaFront, out mediaBack);

                    List<byte[]> imageFrontData = GetPrintImages(printJobModel, new() { printJobModel.Image },
                        printSizeModel.PrintPanelFront, imageCount, out size, printJobModel.IcmFile);
                    List<byte[]> imageBackData = GetPrintImages(printJobModel, new() { printJobModel.ImageBack },
                        printSizeModel.PrintPanelBack, imageCount, out size, printJobModel.IcmFile);
                    SendDuplex(device, printJobModel, printSizeModel, printerTypes, imageFrontData, imageBackData,
                        mediaFront, mediaBack, 1, size);
                }
            }
            else
            {
                // The same offsets apply when the batch itself fills two slots.
                if (printJobModel.PrintSize == PrintSize.s4x8_Duplex.ToString() && paperTypes == PaperTypes.CSP_8X12 &&
                    imageCount == 2)
                {
                    printAdjustFront = new() { -8, 34 };
                    printAdjustBack = new() { 0, 40 };
                }

                // Non-packed duplex: fronts and backs of all jobs fill their slots in order, and
                // SendDuplex repeats the pair for the first job's copy count.
                List<byte[]> imageFrontData = GetPrintImages(printJobModel,
                    printJobModels.Select(x => x.Image).ToList(), printSizeModel.PrintPanelFront, imageCount, out size,
                    printJobModel.IcmFile, printAdjustFront);
                List<byte[]> imageBackData = GetPrintImages(printJobModel,
                    printJobModels.Select(x => x.ImageBack).ToList(), printSizeModel.PrintPanelBack, imageCount,
                    out size, printJobModel.IcmFile, printAdjustBack);
                SendDuplex(device, printJobModel, printSizeModel, printerTypes, imageFrontData, imageBackData, mediaFront,
                    mediaBack, printJobModel.Copies, size);
            }

            UpdatePrintJobStatus(printJobModels, ImageStatus.SentToPrinter, true);

            return true;
        }

        /// <summary>
        /// Sends a front and a back for each copy in turn: each copy waits for two buffers, runs
        /// the full setup, sends the front at the front media size, waits again and sends the back
        /// at the back media size with the finish set once more. The planes stay pinned across all
        /// copies and are unpinned and returned to the pool at the end.
        /// </summary>
        private void SendDuplex(int device, PrintJobModel printJobModel, PrintSizeModel printSizeModel,
            PrinterTypes printerTypes, List<byte[]> dataFronts, List<byte[]> dataBacks, int mediaFront, int mediaBack,
            int copies, int size)
        {
            if (dataFronts == null || dataFronts.Count < 3 || dataBacks == null || dataBacks.Count < 3) return;

            List<GCHandle> handlesFront = GetImageHandles(dataFronts);
            List<GCHandle> handlesBack = GetImageHandles(dataBacks);

            for (int i = 0; i < copies; i++)
            {
                WaitForFreeBuffer(device, 2);
                SetupPrinter(device, printerTypes, printJobModel, printSizeModel);
                _processor.NativeSetMediaSize(device, mediaFront);
                _processor.NativeSendImageData(device, handlesFront[0].AddrOfPinnedObject(),
                    handlesFront[1].AddrOfPinnedObject(),
                    handlesFront[2].AddrOfPinnedObject(), size);

                _logger.LogInformation(
                    $"Sent Front {printJobModel.Id} ({i}/{copies}): {printJobModel.PrintSize} ({mediaFront})");

                WaitForFreeBuffer(device, 2);
                _processor.NativeSetMediaSize(device, mediaBack);
                _processor.NativeSetOvercoatFinish(device, (int)printJobModel.OvercoatFinishType);
                _processor.NativeSendImageData(device, handlesBack[0].AddrOfPinnedObject(),
                    handlesBack[1].AddrOfPinnedObject(),
                    handlesBack[2].AddrOfPinnedObject(), size);

                _logger.LogInformation(
                    $"Sent Back {printJobModel.Id} ({i}/{copies}): {printJobModel.PrintSize} ({mediaBack})");
            }

            FreeHandles(handlesFront);
            FreeHandles(handlesBack);

            ReturnShare(dataFronts);
            ReturnShare(dataBacks);
        }

        /// <summary>
        /// Duplex form of GetSimplexMedia: a multi-cut layout is used only when both panels define
        /// it. Example: 3 images with MultiCut2 on the front but not the back fall back to MultiCut
        /// if both panels have it, otherwise to 1 with the base media.
        /// </summary>
        private int GetDuplexMedia(int imageCount, PrintSizeModel printSizeModel, out int mediaFront, out int mediaBack)
        {
            int imgCount = 1;
            mediaFront = printSizeModel.PrintPanelFront.PrintDefinition.PrintMediaSize;
            mediaBack = printSizeModel.PrintPanelBack.PrintDefinition.PrintMediaSize;

            if (imageCount == 2)
            {
                if (printSizeModel.PrintPanelFront.PrintDefinitionMultiCut != null &&
                    printSizeModel.PrintPanelBack.PrintDefinitionMultiCut != null)
                {
                    mediaFront = printSizeModel.PrintPanelFront.PrintDefinitionMultiCut.PrintMediaSize;
                    mediaBack = printSizeModel.PrintPanelBack.PrintDefinitionMultiCut.PrintMediaSize;
                    imgCount = 2;
                }
            }
            else if (imageCount > 2)
            {
                if (printSizeModel.PrintPanelFront.PrintDefinitionMultiCut2 != null &&
                    printSizeModel.PrintPanelBack.PrintDefinitionMultiCut2 != null)
                {
                    mediaFront = printSizeModel.PrintPanelFront.PrintDefinitionMultiCut2.PrintMediaSize;
                    mediaBack = printSizeModel.PrintPanelBack.PrintDefinitionMultiCut2.PrintMediaSize;
                    imgCount = 3;
                }
                else
                {
                    if (printSizeModel.PrintPanelFront.PrintDefinitionMultiCut != null &&
                        printSizeModel.PrintPanelBack.PrintDefinitionMultiCut != null)
                    {
                        mediaFront = printSizeModel.PrintPanelFront.PrintDefinitionMultiCut.PrintMediaSize;
                        mediaBack = printSizeModel.PrintPanelBack.PrintDefinitionMultiCut.PrintMediaSize;
                        imgCount = 2;
                    }
                }
            }

            return imgCount;
        }

        /// <summary>
        /// Stacks images vertically on a new RGB canvas. A single image is drawn twice, so one 600
        /// by 900 image gives 600 by 1800; two such images give the same size. Returns null after
        /// logging when creation or drawing throws.
        /// </summary>
        private IImage CombineImages(List<IImage> images)
        {
            try
            {
                int width = 0;
                int height = 0;

                foreach (var image in images)
                {
                    width = image.Width;
                    // Heights add up while the width is overwritten each time, so the canvas width
                    // ends as the last image's width.
                    height += image.Height;
                    if (images.Count == 1)
                    {
                        height += image.Height;
                    }
                }

                var combinedImage = _imageFactory.Create(width, height, PixelFormat.Rgb);
                int y = 0;

                foreach (var image in images)
                {
                    combinedImage.DrawImage(image, 0, y);
                    y += image.Height;
                    if (images.Count == 1)
                    {
                        combinedImage.DrawImage(image, 0, y);
                    }
                }

                return combinedImage;
            }
            catch (Exception ex)
            {
                _logger.LogError($"PrintSystemLinux::CombineImages() exception {ex}");
            }

            return null;
        }

        /// <summary>
        /// Fits an image to a panel in place: turned 90 degrees when its orientation disagrees with
        /// the size model's, turned by the definition's Rotate only when the definition's
        /// orientation equals the one passed in, then resized to the layout's width and height.
        /// Callers passing Undefined, as the front pass does, never get the extra rotation.
        /// </summary>
        private void ProcessImage(IImage image, PrintSizeModel printSizeModel, PrintPanelModel printPanelModel,
            ImageOrientation imageOrientation, bool imageLayoutExact)
        {
            if (image == null) return;

            if ((printSizeModel.ImageWidth > printSizeModel.ImageHeight && image.Width < image.Height) |
                (printSizeModel.ImageWidth < printSizeModel.ImageHeight && image.Width > image.Height))
            {
                image.Rotate(90);
            }

            if (printPanelModel.PrintDefinition.Rotate > 0)
            {
                if ((printPanelModel.PrintDefinition.Orientation == ImageOrientation.Landscape &&
                     imageOrientation == ImageOrientation.Landscape) ||
                    (printPanelModel.PrintDefinition.Orientation == ImageOrientation.Portrait &&
                     imageOrientation == ImageOrientation.Portrait))
                {
                    image.Rotate(printPanelModel.PrintDefinition.Rotate);
                }
            }

            // The layout's X and Y are not used here; they place the image later through
            // GetPrintImageRect.
            SizeModel imageLayout = GetImageLayout(imageLayoutExact, printPanelModel);

            var cropRectangle = new RectangleModel((int)imageLayout.X, (int)imageLayout.Y, (int)imageLayout.Width,
                (int)imageLayout.Height);
            if (image.Width != cropRectangle.Width || image.Height != cropRectangle.Height)
            {
                image.Resize(cropRectangle.Width, cropRectangle.Height);
            }
        }

        /// <summary>
        /// DS40, DS80 and RX have 49 subtracted from the raw counter, and the result is clamped at
        /// zero. Example: a raw 100 gives 51, a raw 30 gives 0; other types return the raw value,
        /// with negatives becoming 0.
        /// </summary>
        private int GetMediaCount(int device, PrinterTypes printerTypes)
        {
            lock (_lockObject)
            {
                int mediaCounter = _processor.NativeGetMediaCounter(device);
                int offset = printerTypes is PrinterTypes.DS40 or PrinterTypes.DS80 or PrinterTypes.RX ? 49 : 0;
                int diff = mediaCounter - offset;
                if (diff < 0) diff = 0;
                return diff;
            }
        }

        /// <summary>
        /// Applies per-job settings before a send: print speed 30 for high-density DS820 jobs,
        /// overcoat finish, cutter mode from the size model when positive and from the job
        /// otherwise, retry control except on DS80D and DS820DX, decurl only on QW410, then the
        /// full-cutter string, crease lines and slitter when the size defines them.
        /// </summary>
        private void SetupPrinter(int device, PrinterTypes printerTypes, PrintJobModel printJobModel,
            PrintSizeModel printSizeModel)
        {
            if (printerTypes == PrinterTypes.DS820 && printJobModel.HighDensity)
            {
                _processor.NativeSetPrintSpeed(device, 30);
            }

            _processor.NativeSetOvercoatFinish(device, (int)printJobModel.OvercoatFinishType);

            if (printSizeModel.CutterMode > 0)
            {
                _processor.NativeSetCutterMode(device, printSizeModel.CutterMode);
            }
            else
            {
                _processor.NativeSetCutterMode(device, printJobModel.CutterMode);
            }

            if (printerTypes is not (PrinterTypes.DS80D or PrinterTypes.DS820DX))
            {
                _processor.NativeSetRetryControl(device, 1);
            }

            if (printerTypes == PrinterTypes.QW410)
            {
                _processor.NativeSetDecurlCtrl(device, (int)printJobModel.Decurl);
            }

            if (!string.IsNullOrEmpty(printSizeModel.FullCutter))
            {
                // The string is copied to unmanaged memory for the call and freed right after, so
                // the native side must not keep the pointer; the length passed is a fixed 16.
                var fullCutterPointer = Marshal.StringToHGlobalAuto(printSizeModel.FullCutter);
                _processor.NativeSetFullCutterSetUp(device, fullCutterPointer, 16);
                Marshal.FreeHGlobal(fullCutterPointer);
            }

            if (printSizeModel.CreasePosition != null)
            {
                // The crease count passed is the positions array length cast to ushort.
                _processor.NativeSetCreaseLine(device, (ushort)printSizeModel.CreasePosition.Positions.Length,
                    printSizeModel.CreasePosition.Crease,
                    printSizeModel.CreasePosition.Pitch, printSizeModel.CreasePosition.Positions);
            }

            if (printSizeModel.SlitterPosition > 0)
            {
                _processor.NativeSetSlitterCtrl(device, printSizeModel.SlitterPosition);
            }
        }

        /// <summary>
        /// Polls every 500 ms until the device reports at least count free buffers. Returns false
        /// as soon as the status read after a sleep is neither OK nor PRINTING; with enough buffers
        /// on the first check it returns true without sleeping.
        /// </summary>
        private bool WaitForFreeBuffer(int device, int count)
        {
            while (GetFreeBufferCount(device) < count)
            {
                Thread.Sleep(500);
                PrinterStatus status = GetPrinterStatusDirect(device);
                if (status != PrinterStatus.STATUS_OK && status != PrinterStatus.STATUS_PRINTING)
                {
                    _logger.LogInformation($"Printer error {status}");
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Lists devices by index from 0 up to the count reported by the native list call. Listing
        /// also sets standby time 0 on each DS620 and DS820 found. A count of zero or less gives
        /// null, not an empty map.
        /// </summary>
        public Dictionary<int, PrinterTypes> GetPrinters()
        {
            lock (_lockObject)
            {
                int count = _processor.NativeGetDeviceList();

                if (count > 0)
                {
                    Dictionary<int, PrinterTypes> printers = new();
                    for (int device = 0; device < count; ++device)
                    {
                        PrinterTypes printerType = (PrinterTypes)_processor.NativeGetPrinterType(device);
                        printers.Add(device, printerType);

                        if (printerType == PrinterTypes.DS620 || printerType == PrinterTypes.DS820)
                        {
                            _processor.NativeSetStandbyTime(device, 0);
                        }
                    }

                    return printers;
                }
            }

            return null;
        }

        /// <summary>
        /// Parses whatever follows the first three characters of the free-buffer reply; a failed
        /// call, an empty reply or text int.TryParse rejects gives 0.
        /// </summary>
        public int GetFreeBufferCount(int device)
        {
            lock (_lockObject)
            {
                int count = 0;
                int bufferSize = 256;
                byte[] byteArray = ArrayPool<byte>.Shared.Rent(bufferSize);
                GCHandle byteHandle = GCHandle.Alloc(byteArray, GCHandleType.Pinned);
                IntPtr byteArrayPointer = byteHandle.AddrOfPinnedObject();

                if (_processor.NativeGetFreeBuffer(device, byteArrayPointer, bufferSize))
                {
                    string freeBuffer = Marshal.PtrToStringAnsi(byteArrayPointer);
                    if (!string.IsNullOrEmpty(freeBuffer))
                    {
                        freeBuffer = freeBuffer.Substring(3);
                        if (!int.TryParse(freeBuffer, out count))
                            count = 0;
                    }
                }

                byteHandle.Free();
                ArrayPool<byte>.Shared.Return(byteArray);

                return count;
            }
        }

        /// <summary>
        /// Reads a counter string, drops its first four characters and parses the rest; an odd
        /// count gives true and an even count false. A failed native call or an unparsable count
        /// leaves the default true.
        /// </summary>
        public bool IsUnusedRibbon(int device)
        {
            lock (_lockObject)
            {
                bool returnValue = true;
                int bufferSize = 256;
                byte[] byteArray = ArrayPool<byte>.Shared.Rent(bufferSize);
                GCHandle byteHandle = GCHandle.Alloc(byteArray, GCHandleType.Pinned);
                IntPtr byteArrayPointer = byteHandle.AddrOfPinnedObject();

                if (_processor.NativeGetMediaCounterH(device, byteArrayPointer, bufferSize))
                {
                    string mediaCounterH = Marshal.PtrToStringAnsi(byteArrayPointer);
                    mediaCounterH = mediaCounterH.Remove(0, 4);

                    if (int.TryParse(mediaCounterH, out var count))
                    {
                        returnValue = count % 2 != 0;
                    }
                }

                byteHandle.Free();
                ArrayPool<byte>.Shared.Return(byteArray);

                return returnValue;
            }
        }

        /// <summary>
        /// Maps the native media code to PaperTypes; codes 160 and 163 both give CSP_4P5x6, and any
        /// unlisted code returns 0, the enum's default value.
        /// </summary>
        private PaperTypes GetPaperType(int device)
        {
            lock (_lockObject)
            {
                int paperCode = _processor.NativeGetMedia(device);
                switch (paperCode)
                {
                    case 110:
                        return PaperTypes.CSP_Lx2;
                    case 150:
                        return PaperTypes.CSP_4x6;
                    case 151:
                        return PaperTypes.CSP_4x8;
                    case 160:
                    case 163:
                        return PaperTypes.CSP_4P5x6;
                    case 161:
                        return PaperTypes.CSP_4P5x8;
                    case 200:
                        return PaperTypes.CSP_L;
                    case 210:
                        return PaperTypes.CSP_2L;
                    case 301:
                        return PaperTypes.CSP_PC;
                    case 310:
                        return PaperTypes.CSP_A5;
                    case 400:
                        return PaperTypes.CSP_A5W;
                    case 500:
                        return PaperTypes.CSP_8X10;
                    case 510:
                        return PaperTypes.CSP_8X12;
                    case 600:
                        return PaperTypes.CSP_A4FORMAT;
                    default:
                        break;
                }

                return 0;
            }
        }

        /// <summary>
        /// Gives where image slot mediaCount is drawn: slot 3 uses the MultiCut2 layout and slot 2
        /// the MultiCut layout when defined, anything else the exact or normal base layout.
        /// GetPrintImages passes the image's position plus one, so the first image always lands on
        /// the base layout.
        /// </summary>
        private RectangleModel GetPrintImageRect(bool imageLayoutExact, PrintPanelModel printPanelModel, int mediaCount)
        {
            if (mediaCount == 3 && printPanelModel.PrintDefinitionMultiCut2 != null)
            {
                return new RectangleModel((int)printPanelModel.PrintDefinitionMultiCut2.ImageLayout.X,
                    (int)printPanelModel.PrintDefinitionMultiCut2.ImageLayout.Y,
                    (int)printPanelModel.PrintDefinitionMultiCut2.ImageLayout.Width,
                    (int)printPanelModel.PrintDefinitionMultiCut2.ImageLayout.Height);
            }

            if (mediaCount == 2 && printPanelModel.PrintDefinitionMultiCut != null)
            {
                return new RectangleModel((int)printPanelModel.PrintDefinitionMultiCut.ImageLayout.X,
                    (int)printPanelModel.PrintDefinitionMultiCut.ImageLayout.Y,
                    (int)printPanelModel.PrintDefinitionMultiCut.ImageLayout.Width,
                    (int)printPanelModel.PrintDefinitionMultiCut.ImageLayout.Height);
            }

            SizeModel layoutModel = GetImageLayout(imageLayoutExact, printPanelModel);
            return new RectangleModel((int)layoutModel.X, (int)layoutModel.Y, (int)layoutModel.Width,
                (int)layoutModel.Height);
        }

        /// <summary>
        /// Draws images onto one canvas sized for mediaCount slots, image i at slot i+1, applies
        /// optional Y offsets, doubles the height for high-quality jobs, applies the color profile
        /// and splits the result into three bitmap planes. Returns null with bufferSize 0 for an
        /// empty list or on any exception.
        /// </summary>
        private List<byte[]> GetPrintImages(PrintJobModel printJobModel, List<IImage> images,
            PrintPanelModel printPanelModel, int mediaCount, out int bufferSize, string icmFile, List<int> adjustLayouts = null)
        {
            try
            {
                if (!images.Any())
                {
                    bufferSize = 0;
                    return null;
                }

                // The canvas size follows the slot count chosen by the caller, not the number of
                // images; a fourth or later image takes the base layout position.
                GetPrintSize(printPanelModel, out int width, out int height, mediaCount);
                using (var combinedImage = _imageFactory.Create(width, height, PixelFormat.Rgb))
                {
                    for (int i = 0; i < images.Count; i++)
                    {
                        var printImageRect = GetPrintImageRect(printJobModel.ImageLayoutExact, printPanelModel, i + 1);
                        if (adjustLayouts != null && adjustLayouts.Count > i)
                        {
                            printImageRect.Y += adjustLayouts[i];
                        }

                        combinedImage.DrawImage(images[i], printImageRect.X, printImageRect.Y);
                    }
                    
                    // High quality stretches the canvas to twice its height, so each plane buffer
                    // holds twice the rows. Example: 1200 by 1800 becomes 1200 by 3600.
                    if (printJobModel.HighQuality)
                    {
                        combinedImage.Resize(combinedImage.Width, combinedImage.Height*2);
                    }
                    
                    byte[] data = ApplyIcmToImage(combinedImage, icmFile, out int stride);
                    return GetCmyPlane(data, combinedImage.Width, combinedImage.Height, stride, out bufferSize);
                }
            }
            catch (Exception ex)
            {
                _logger.LogError($"PrintSystemLinux::GetPrintImages exception {ex}");
                bufferSize = 0;
                return null;
            }
        }

        /// <summary>
        /// Like GetPrintImages, but repeats one image in every slot from 1 to mediaCount, with slot
        /// i shifted by adjustLayouts[i - 1] when present. A null image gives null and bufferSize
        /// 0.
        /// </summary>
        private List<byte[]> GetMultiCutSingleImage(PrintJobModel printJobModel, IImage image,
            PrintPanelModel printPanelModel, int mediaCount,
            out int bufferSize, string icmFile, List<int> adjustLayouts = null)
        {
            try
            {
                if (image == null)
                {
                    bufferSize = 0;
                    return null;
                }

                GetPrintSize(printPanelModel, out int width, out int height, mediaCount);
                using (var combinedImage = _imageFactory.Create(width, height, PixelFormat.Rgb))
                {
                    for (int i = 1; i <= mediaCount; i++)
                    {
                        var printImageRect = GetPrintImageRect(printJobModel.ImageLayoutExact, printPanelModel, i);
                        if (adjustLayouts != null)
                        {
                            if (adjustLayouts.Count >= i)
                            {
                                printImageRect.Y += adjustLayouts[i - 1];
                            }
                        }

                        combinedImage.DrawImage(image, printImageRect.X, printImageRect.Y);
                    }
                    
                    if (printJobModel.HighQuality)
                    {
                        combinedImage.Resize(combinedImage.Width, combinedImage.Height*2);
                    }
                    
                    byte[] data = ApplyIcmToImage(combinedImage, icmFile, out int stride);
                    return GetCmyPlane(data, combinedImage.Width, combinedImage.Height, stride, out bufferSize);
                }
            }
            catch (Exception ex)
            {
                _logger.LogError($"PrintSystemLinux::GetMultiCutSingleImage() exception {ex}");
                bufferSize = 0;
                return null;
            }
        }

        /// <summary>
        /// Splits interleaved three-byte pixels into three 8-bit planes, each in a pooled buffer
        /// that starts with a bitmap header. Rows are written bottom-up: source row y lands at row
        /// height - 1 - y. Example: width 2, height 2, pixel (0,0) goes to index 2 + 1088 = 1090.
        /// bufferSize is width*height + 1088 even when Rent returns a longer array.
        /// </summary>
        private List<byte[]> GetCmyPlane(byte[] data, int width, int height, int stride, out int bufferSize)
        {
            int count = width * height + _bitmapHeaderSize;
            bufferSize = count;

            int colors = 3;

            List<byte[]> list = new List<byte[]>();
            for (int i = 0; i < colors; i++)
            {
                var buffer = ArrayPool<byte>.Shared.Rent(count);
                CreateBitmapHeader(width, height, buffer);
                list.Add(buffer);
            }

            for (int y = 0; y < height; ++y)
            {
                for (int x = 0; x < width; ++x)
                {
                    int index = y * stride + x * 3;
                    int idx = ((height - 1 - y) * width + x) + _bitmapHeaderSize;
                    // Plane 0 takes the third byte of each pixel, plane 1 the second and plane 2
                    // the first.
                    list[0][idx] = data[index + 2];
                    list[1][idx] = data[index + 1];
                    list[2][idx] = data[index];
                }
            }

            // data is handed back to the shared pool here, so callers must not touch it after this
            // call.
            ArrayPool<byte>.Shared.Return(data);

            return list;
        }

        /// <summary>
        /// Writes source into destination starting at index; the destination must have room for the
        /// whole source, or the write throws.
        /// </summary>
        private void Copy(byte[] destination, byte[] source, int index)
        {
            for (int i = 0; i < source.Length; ++i)
            {
                destination[i + index] = source[i];
            }
        }

        /// <summary>
        /// Fills the bitmap file header and the 40-byte info header for an 8-bit image: total size
        /// and pixel offset use _bitmapHeaderSize, then width, height, one plane, 8 bits per pixel,
        /// no compression, image size width*height, both resolution fields 11808 and 256 palette
        /// colors.
        /// </summary>
        private void CreateBitmapHeader(int width, int height, byte[] data)
        {
            Copy(data, new byte[] { 0x42, 0x4d }, 0);
            Copy(data, BitConverter.GetBytes(width * height + _bitmapHeaderSize), 2);
            Copy(data, BitConverter.GetBytes(_bitmapHeaderSize), 10);
            int baseIndex = 14;
            Copy(data, BitConverter.GetBytes(40), baseIndex);
            Copy(data, BitConverter.GetBytes(width), baseIndex + 4);
            Copy(data, BitConverter.GetBytes(height), baseIndex + 8);
            Copy(data, new byte[] { 0x01, 0x00 }, baseIndex + 12);
            Copy(data, new byte[] { 0x08, 0x00 }, baseIndex + 14);
            Copy(data, BitConverter.GetBytes(0), baseIndex + 16);
            Copy(data, BitConverter.GetBytes(width * height), baseIndex + 20);
            Copy(data, BitConverter.GetBytes(11808), baseIndex + 24);
            Copy(data, BitConverter.GetBytes(11808), baseIndex + 28);
            Copy(data, BitConverter.GetBytes(256), baseIndex + 32);
            Copy(data, BitConverter.GetBytes(0), baseIndex + 36);
        }

        /// <summary>
        /// Returns the image's RGB bytes, run through the native profile conversion from
        /// ./Res/ICM/input.icm to icmFile when one is given. "none" in any letter case, an empty
        /// name or a missing profile returns the bytes unconverted; stride comes from
        /// GetBitmapImageData in every case.
        /// </summary>
        private byte[] ApplyIcmToImage(IImage image, string icmFile, out int stride)
        {
            byte[] data = _imageService.GetBitmapImageData(image, PixelFormat.Rgb, out stride);
            if (string.Compare(icmFile, "none", true) == 0)
            {
                _logger.LogInformation("Icm is none (not applied)");
                return data;
            }

            if (string.IsNullOrEmpty(icmFile))
            {
                _logger.LogInformation("Icm file is not specified.");
                return data;
            }

            FileInfo inputProfile = ResourceFileExt.GetResourceFileInfo("./Res/ICM/input.icm");
            FileInfo outputProfile = ResourceFileExt.GetResourceFileInfo(icmFile);
            if ((inputProfile == null || !inputProfile.Exists) || outputProfile == null || !outputProfile.Exists)
            {
                _logger.LogError("Unable to apply icm because the icm files don't exist.");
                return data;
            }

            // Profile paths go to the native call as unmanaged strings and are freed once the
            // conversion is done.
            var src = Marshal.StringToHGlobalAuto(inputProfile.FullName);
            var dst = Marshal.StringToHGlobalAuto(outputProfile.FullName);

            int length = data.Length;
            byte[] outputData = ArrayPool<byte>.Shared.Rent(length);

            var handles = new List<GCHandle>
            {
                GCHandle.Alloc(data, GCHandleType.Pinned), GCHandle.Alloc(outputData, GCHandleType.Pinned)
            };

            // Converts into a pooled output buffer, then copies length bytes back into data, so
            // the caller always receives the original array; the handles are freed and the output
            // buffer returned right after.
            _processor.NativeApplyIcmProfiles(src, dst, handles[0].AddrOfPinnedObject(), handles[1].AddrOfPinnedObject(),
                stride, image.Width, image.Height);

            Marshal.Copy(handles[1].AddrOfPinnedObject(), data, 0, length);
            Marshal.FreeHGlobal(src);
            Marshal.FreeHGlobal(dst);
            FreeHandles(handles);
            ArrayPool<byte>.Shared.Return(outputData);

            return data;
        }

        /// <summary>
        /// Chooses the exact or normal layout of the panel's main definition; multi-cut definitions
        /// are not considered here.
        /// </summary>
        private SizeModel GetImageLayout(bool imageLayoutExact, PrintPanelModel printPanelModel)
        {
            return imageLayoutExact
                ? printPanelModel.PrintDefinition.ImageLayoutExact
                : printPanelModel.PrintDefinition.ImageLayout;
        }

        /// <summary>
        /// Canvas size for a sheet of mediaCount images: MultiCut2 for 3 and MultiCut for 2 when
        /// defined, else the main definition's print size. Example: mediaCount 3 with no MultiCut2
        /// uses the main size, not MultiCut.
        /// </summary>
        private void GetPrintSize(PrintPanelModel printPanelModel, out int width, out int height, int mediaCount)
        {
            if (mediaCount == 3 && printPanelModel.PrintDefinitionMultiCut2 != null)
            {
                width = printPanelModel.PrintDefinitionMultiCut2.PrintWidth;
                height = printPanelModel.PrintDefinitionMultiCut2.PrintHeight;
                return;
            }

            if (mediaCount == 2 && printPanelModel.PrintDefinitionMultiCut != null)
            {
                width = printPanelModel.PrintDefinitionMultiCut.PrintWidth;
                height = printPanelModel.PrintDefinitionMultiCut.PrintHeight;
                return;
            }

            width = printPanelModel.PrintDefinition.PrintWidth;
            height = printPanelModel.PrintDefinition.PrintHeight;
        }

        /// <summary>
        /// Prints a panorama as 2 or 3 strips: the BGRA image is divided natively with a 600-pixel
        /// overlap, each strip's edges are processed with correction and table files picked by
        /// printer and media, then every strip is rotated, placed on the front canvas, split into
        /// planes and sent in order. Returns false with the job Failed on a native error, too
        /// little media or an exception.
        /// </summary>
        public bool PrintPano(int device, PrintJobModel printJobModel, PrintSizeModel printSizeModel,
            PrinterTypes printerTypes, MediaTypes mediaTypes)
        {
            // Slots 0 to 2 hold the divided strips and slot 3 the source image; unused slots stay
            // default and are skipped by FreeHandles and ReturnShare.
            GCHandle[] imageHandles = new GCHandle[4];
            GCHandle[] iccsHandles = new GCHandle[3];
            byte[][] byteArrays = new byte[4][];
            Dictionary<int, List<byte[]>> panoramaParts = new();

            bool success = true;

            const int last = 3;

            try
            {
                int size;
                byteArrays[last] = _imageService.GetImageData(printJobModel.Image, PixelFormat.Bgra, out size);
                if (byteArrays[last] == null)
                {
                    _logger.LogError($"Failed to get image data");
                    printJobModel.Status = ImageStatus.Failed;
                    return false;
                }

                // Destination size is the front layout, swapped when the print area is taller than
                // wide; the number of strips comes from the print size name.
                StructDivideParamUnix structDivideParam = new()
                {
                    dstWidth = (ulong)printSizeModel.PrintPanelFront.PrintDefinition.ImageLayout.Width,
                    dstHeight = (ulong)printSizeModel.PrintPanelFront.PrintDefinition.ImageLayout.Height,
                    srcWidth = (ulong)printJobModel.Image.Width,
                    srcHeight = (ulong)printJobModel.Image.Height,
                    overlapWidth = 600,
                    numOfDiv = (ulong)printJobModel.PrintSize.GetPanoramicPanels()
                };

                if (printSizeModel.PrintPanelFront.PrintDefinition.PrintHeight >
                    printSizeModel.PrintPanelFront.PrintDefinition.PrintWidth)
                {
                    structDivideParam.dstHeight = (ulong)printSizeModel.PrintPanelFront.PrintDefinition.ImageLayout.Width;
                    structDivideParam.dstWidth = (ulong)printSizeModel.PrintPanelFront.PrintDefinition.ImageLayout.Height;
                }

                // Sensor values are read before the reset and fed to the correction step; both
                // stay 0 when the device gives none.
                GetSensorInfo(device, out double temp, out double humidity);
                // PP_Reset must succeed before any strip buffer is pinned; a nonzero result ends
                // the job.
                var result = _processor.NativePP_Reset();
                if (result != 0)
                {
                    _logger.LogError($"PP_Reset failed {result}");
                    printJobModel.Status = ImageStatus.Failed;
                    FreeHandles(imageHandles.ToList());
                    ReturnShare(byteArrays.ToList());
                    return false;
                }

                imageHandles[last] = GCHandle.Alloc(byteArrays[last], GCHandleType.Pinned);

                // Each strip buffer holds four bytes per destination pixel. Example: a 1800 by
                // 1200 strip needs 8,640,000 bytes.
                int partSize = (int)structDivideParam.dstWidth * (int)structDivideParam.dstHeight * 4;
                for (int i = 0; i < (int)structDivideParam.numOfDiv && i < imageHandles.Length; i++)
                {
                    byteArrays[i] = ArrayPool<byte>.Shared.Rent(partSize);
                    imageHandles[i] = GCHandle.Alloc(byteArrays[i], GCHandleType.Pinned);
                }

                // With only two strips slot 2 is never allocated, so a zero pointer is passed for
                // it.
                result = _processor.NativePP_Divide(
                    imageHandles[0].AddrOfPinnedObject(),
                    imageHandles[1].AddrOfPinnedObject(),
                    imageHandles[2].IsAllocated ? imageHandles[2].AddrOfPinnedObject() : IntPtr.Zero,
                    imageHandles[last].AddrOfPinnedObject(),
                    ref structDivideParam);
                if (result != 0)
                {
                    _logger.LogError($"PP_Divide failed {result}");
                    printJobModel.Status = ImageStatus.Failed;
                    FreeHandles(imageHandles.ToList());
                    ReturnShare(byteArrays.ToList());
                    return false;
                }

                // File paths are passed as null-terminated UTF-32 strings; iccsHandles keeps them
                // pinned until the final cleanup.
                iccsHandles[0] =
                    GetWcharString(
                        "./Res/ICM/Panoramic/Windows/CorrectTableData.csv");

                result = _processor.NativePP_SetCorrectionParam(
                    temp,
                    humidity,
                    iccsHandles[0].AddrOfPinnedObject());
                if (result != 0)
                {
                    printJobModel.Status = ImageStatus.Failed;
                    FreeHandles(iccsHandles.ToList());
                    FreeHandles(imageHandles.ToList());
                    ReturnShare(byteArrays.ToList());
                    return false;
                }

                // DS620 uses its own table pair; other printers pick the PP or SD table by media
                // type and share one lookup file.
                if (printerTypes == PrinterTypes.DS620)
                {
                    iccsHandles[1] =
                        GetWcharString(
                            "./Res/ICM/Panoramic/Windows/ICCTbl-M3-T1.csv");
                    iccsHandles[2] =
                        GetWcharString(
                            "./Res/ICM/Panoramic/Windows/LUTData_0010.csv");
                }
                else
                {
                    if (mediaTypes == MediaTypes.PP)
                    {
                        iccsHandles[1] = GetWcharString(
                            "./Res/ICM/Panoramic/Windows/ICCTblData_0020_PP.csv");
                    }
                    else
                    {
                        iccsHandles[1] = GetWcharString(
                            "./Res/ICM/Panoramic/Windows/ICCTblData_0021_SD.csv"
                        );
                    }

                    iccsHandles[2] = GetWcharString("./Res/ICM/Panoramic/Windows/LUTData820_0010.csv");
                }

                // With three strips, slot 2 goes through PP_ProcessLhs, slot 0 through
                // PP_ProcessRhs and slot 1 through PP_ProcessBoth; with two, slot 1 goes through
                // PP_ProcessLhs and slot 0 through PP_ProcessRhs.
                if (structDivideParam.numOfDiv == 3)
                {
                    result = _processor.NativePP_ProcessLhs(
                        imageHandles[2].AddrOfPinnedObject(),
                        iccsHandles[1].AddrOfPinnedObject(),
                        iccsHandles[2].AddrOfPinnedObject(),
                        structDivideParam.overlapWidth,
                        structDivideParam.dstWidth,
                        structDivideParam.dstHeight
                    );
                    if (result != 0)
                    {
                        _logger.LogError($"PP_ProcessLhs failed {result}");
                        printJobModel.Status = ImageStatus.Failed;
                        FreeHandles(iccsHandles.ToList());
                        FreeHandles(imageHandles.ToList());
                        ReturnShare(byteArrays.ToList());
                        return false;
                    }

                    result = _processor.NativePP_ProcessRhs(
                        imageHandles[0].AddrOfPinnedObject(),
                        iccsHandles[1].AddrOfPinnedObject(),
                        iccsHandles[2].AddrOfPinnedObject(),
                        structDivideParam.overlapWidth,
                        structDivideParam.dstWidth,
                        structDivideParam.dstHeight
                    );
                    if (result != 0)
                    {
                        _logger.LogError($"NativePP_ProcessRhs failed {result}");
                        printJobModel.Status = ImageStatus.Failed;
                        FreeHandles(iccsHandles.ToList());
                        FreeHandles(imageHandles.ToList());
                        ReturnShare(byteArrays.ToList());
                        return false;
                    }

                    result = _processor.NativePP_ProcessBoth(
                        imageHandles[1].AddrOfPinnedObject(),
                        iccsHandles[1].AddrOfPinnedObject(),
                        iccsHandles[2].AddrOfPinnedObject(),
                        structDivideParam.overlapWidth,
                        structDivideParam.dstWidth,
                        structDivideParam.dstHeight
                    );
                    if (result != 0)
                    {
                        _logger.LogError($"PP_ProcessBoth failed {result}");
                        printJobModel.Status = ImageStatus.Failed;
                        FreeHandles(iccsHandles.ToList());
                        FreeHandles(imageHandles.ToList());
                        ReturnShare(byteArrays.ToList());
                        return false;
                    }
                }
                else
                {
                    result = _processor.NativePP_ProcessLhs(
                        imageHandles[1].AddrOfPinnedObject(),
                        iccsHandles[1].AddrOfPinnedObject(),
                        iccsHandles[2].AddrOfPinnedObject(),
                        structDivideParam.overlapWidth,
                        structDivideParam.dstWidth,
                        structDivideParam.dstHeight
                    );
                    if (result != 0)
                    {
                        _logger.LogError($"PP_ProcessLhs failed {result}");
                        printJobModel.Status = ImageStatus.Failed;
                        FreeHandles(iccsHandles.ToList());
                        FreeHandles(imageHandles.ToList());
                        ReturnShare(byteArrays.ToList());
                        return false;
                    }

                    result = _processor.NativePP_ProcessRhs(
                        imageHandles[0].AddrOfPinnedObject(),
                        iccsHandles[1].AddrOfPinnedObject(),
                        iccsHandles[2].AddrOfPinnedObject(),
                        structDivideParam.overlapWidth,
                        structDivideParam.dstWidth,
                        structDivideParam.dstHeight
                    );
                    if (result != 0)
                    {
                        _logger.LogError($"NativePP_ProcessRhs failed {result}");
                        printJobModel.Status = ImageStatus.Failed;
                        FreeHandles(iccsHandles.ToList());
                        FreeHandles(imageHandles.ToList());
                        ReturnShare(byteArrays.ToList());
                        return false;
                    }
                }


                // Each strip is copied into one reused buffer, wrapped as a BGRA image, rotated
                // 270 degrees and drawn at the front layout position on a print-size RGB canvas
                // before GetCmyPlane splits it. bufferSize keeps the value from the last strip,
                // which is the same for all since every canvas has the print size.
                int bufferSize = 0;
                var byteArray = ArrayPool<byte>.Shared.Rent(partSize);
                for (int i = 0; i < (int)structDivideParam.numOfDiv && i < imageHandles.Length; i++)
                {
                    Marshal.Copy(imageHandles[i].AddrOfPinnedObject(), byteArray, 0, partSize);
                    using (var outputImage = _imageFactory.Create(byteArray, (int)structDivideParam.dstWidth,
                               (int)structDivideParam.dstHeight, PixelFormat.Bgra))
                    {
                        outputImage.Rotate(270);
                        using (var image = _imageFactory.Create(printSizeModel.PrintPanelFront.PrintDefinition.PrintWidth,
                                   printSizeModel.PrintPanelFront.PrintDefinition.PrintHeight, PixelFormat.Rgb))
                        {
                            image.DrawImage(outputImage,
                                (int)printSizeModel.PrintPanelFront.PrintDefinition.ImageLayout.X,
                                (int)printSizeModel.PrintPanelFront.PrintDefinition.ImageLayout.Y);
                            var imageData =
                                _imageService.GetBitmapImageData(image, PixelFormat.Rgb, out int stride);
                            panoramaParts.Add(i,
                                GetCmyPlane(imageData,
                                    printSizeModel.PrintPanelFront.PrintDefinition.PrintWidth,
                                    printSizeModel.PrintPanelFront.PrintDefinition.PrintHeight, stride, out bufferSize));
                        }
                    }
                }

                ArrayPool<byte>.Shared.Return(byteArray);

                // Each copy waits for a free buffer, then checks the media counter against the
                // strip count; copies after the first count one sheet fewer. Example: a counter of
                // 3 with 3 strips passes on the first copy but fails on the second, since 3 - 1 is
                // below 3.
                for (int i = 0; i < printJobModel.Copies; ++i)
                {
                    if (!WaitForFreeBuffer(device, 1))
                    {
                        throw new InvalidOperationException("Printer error while waiting to print the panorama");
                    }

                    result = _processor.NativeGetMediaCounter(device);
                    if (i > 0) result--;
                    if (result < (int)structDivideParam.numOfDiv)
                    {
                        _logger.LogError($"Don't have enough media to print panorama {result}");
                        printJobModel.Status = ImageStatus.Failed;
                        FreeHandles(iccsHandles.ToList());
                        FreeHandles(imageHandles.ToList());
                        ReturnShare(byteArrays.ToList());

                        // On too little media the strip planes are returned here as well, since
                        // this return skips the final cleanup.
                        foreach (List<byte[]> parts in panoramaParts.Values)
                        {
                            ReturnShare(parts);
                        }

                        return false;
                    }

                    // Strips go out in slot order with panorama flag 1, except the last one, which
                    // gets 0.
                    if (structDivideParam.numOfDiv == 2)
                    {
                        SendPanorama(panoramaParts[0], device, printerTypes, 1, printJobModel, printSizeModel, bufferSize);
                        SendPanorama(panoramaParts[1], device, printerTypes, 0, printJobModel, printSizeModel, bufferSize);
                    }
                    else
                    {
                        SendPanorama(panoramaParts[0], device, printerTypes, 1, printJobModel, printSizeModel, bufferSize);
                        SendPanorama(panoramaParts[1], device, printerTypes, 1, printJobModel, printSizeModel, bufferSize);
                        SendPanorama(panoramaParts[2], device, printerTypes, 0, printJobModel, printSizeModel, bufferSize);
                    }
                }

                printJobModel.Status = ImageStatus.SentToPrinter;
                _logger.LogInformation(
                    $"Sent {printJobModel.Id} ({1}): {printJobModel.PrintSize} ({printSizeModel.PrintPanelFront.PrintDefinition.PrintMediaSize})");
            }
            catch (Exception ex)
            {
                // A failed buffer wait in the copy loop or in SendPanorama throws and lands here,
                // marking the job Failed.
                _logger.LogError($"Print panoramaic exception {ex}");
                UpdatePrintJobStatus(new List<PrintJobModel> { printJobModel }, ImageStatus.Failed);
                success = false;
            }

            // Cleanup shared by the success and exception paths; the early returns above do their
            // own.
            FreeHandles(iccsHandles.ToList());
            FreeHandles(imageHandles.ToList());
            ReturnShare(byteArrays.ToList());

            foreach (var parts in panoramaParts.Values)
            {
                ReturnShare(parts);
            }

            return success;
        }

        /// <summary>
        /// Encodes the text plus a terminating zero as UTF-32, four bytes per character, and pins
        /// it; the caller owns the handle and must free it.
        /// </summary>
        private GCHandle GetWcharString(string value)
        {
            byte[] binaryData = System.Text.Encoding.UTF32.GetBytes(value + "\0");
            return GCHandle.Alloc(binaryData, GCHandleType.Pinned);
        }

        /// <summary>
        /// Frees only allocated handles, so fixed-size handle arrays with default entries can be
        /// passed as they are.
        /// </summary>
        private void FreeHandles(List<GCHandle> handles)
        {
            if (handles == null) return;

            foreach (GCHandle handle in handles)
            {
                if (handle.IsAllocated)
                {
                    handle.Free();
                }
            }
        }

        /// <summary>
        /// Returns every non-null array to the shared pool; the list itself is not cleared, so
        /// callers must not use its arrays afterwards.
        /// </summary>
        private void ReturnShare(List<byte[]> bytesList)
        {
            if (bytesList == null) return;

            foreach (byte[] bytes in bytesList)
            {
                if (bytes != null)
                {
                    ArrayPool<byte>.Shared.Return(bytes);
                }
            }
        }

        /// <summary>
        /// Pins each array in order, so handle i points at plane i; the caller must release them
        /// with FreeHandles.
        /// </summary>
        private List<GCHandle> GetImageHandles(List<byte[]> data)
        {
            List<GCHandle> handles = new List<GCHandle>();
            handles.AddRange(data.Select(image => GCHandle.Alloc(image, GCHandleType.Pinned)));
            return handles;
        }

        /// <summary>
        /// Sends one panorama strip as a single copy: waits for one buffer, throwing when the
        /// printer reports an error, applies the DS820 high-density speed and the finish, sets
        /// quantity 1, the panorama index with a fixed 200 and the front media size, then sends the
        /// three planes. The planes stay pooled for the caller to return.
        /// </summary>
        private void SendPanorama(List<byte[]> data, int device, PrinterTypes printerTypes, int index, PrintJobModel printJobModel,
            PrintSizeModel printSizeModel, int size)
        {
            if (!WaitForFreeBuffer(device, 1))
            {
                throw new InvalidOperationException("Printer error while sending the panorama");
            }

            var handles = GetImageHandles(data);

            if (printerTypes == PrinterTypes.DS820 && printJobModel.HighDensity)
            {
                _processor.NativeSetPrintSpeed(device, 30);
            }

            _processor.NativeSetOvercoatFinish(device, (int)printJobModel.OvercoatFinishType);
            _processor.NativeSetQTY(device, 1);
            _processor.NativeSetPanorama(device, index, 200);
            _processor.NativeSetMediaSize(device, printSizeModel.PrintPanelFront.PrintDefinition.PrintMediaSize);
            _processor.NativeSendImageData(device, handles[0].AddrOfPinnedObject(), handles[1].AddrOfPinnedObject(),
                handles[2].AddrOfPinnedObject(), size);

            FreeHandles(handles);
        }

        /// <summary>
        /// Parses the sensor reply for the text after HDT- up to the next semicolon as temperature
        /// and after HMD- as humidity. Humidity is read only when HDT- is present, and a value
        /// TryParse rejects stays 0.
        /// </summary>
        private void GetSensorInfo(int device, out double temp, out double humidity)
        {
            temp = 0.0;
            humidity = 0.0;

            int bufferSize = 256;
            byte[] byteArray = ArrayPool<byte>.Shared.Rent(bufferSize);
            GCHandle byteHandle = GCHandle.Alloc(byteArray, GCHandleType.Pinned);
            IntPtr byteArrayPointer = byteHandle.AddrOfPinnedObject();

            if (_processor.NativeGetSensorInfo(device, byteArrayPointer, bufferSize))
            {
                string info = Marshal.PtrToStringAnsi(byteArrayPointer);

                if (info.Contains("HDT-"))
                {
                    string detail = info.Substring(info.IndexOf("HDT-") + 4);
                    detail = detail.Substring(0, detail.IndexOf(';'));
                    double.TryParse(detail, out temp);

                    detail = info.Substring(info.IndexOf("HMD-") + 4);
                    detail = detail.Substring(0, detail.IndexOf(';'));
                    double.TryParse(detail, out humidity);
                }
            }

            byteHandle.Free();
            ArrayPool<byte>.Shared.Return(byteArray);
        }

        /// <summary>
        /// Grouped mapping: idle, cooling and standby codes count as OK so WaitForFreeBuffer keeps
        /// polling; printing, cover, paper, ribbon and data codes get their own values; all
        /// hardware codes become HARDWAREERR and anything else, including -1 and 3000, SYSTEMERR.
        /// </summary>
        private PrinterStatus ConvertToPrinterStatus(int status)
        {
            switch (status)
            {
                case STATUS_IDLE:
                case STATUS_HEAD_COOLING_DOWN:
                case STATUS_COOLING_PAPER:
                case STATUS_STANDBY_MODE:
                    return PrinterStatus.STATUS_OK;
                case STATUS_PRINTING:
                    return PrinterStatus.STATUS_PRINTING;
                case STATUS_COVER_OPEN:
                    return PrinterStatus.STATUS_COVEROPEN;
                case STATUS_NO_SCRAP_BOX:
                    return PrinterStatus.STATUS_SCRAPBOXERR;
                case STATUS_PAPER_END:
                    return PrinterStatus.STATUS_PAPEROUT;
                case STATUS_RIBBON_END:
                    return PrinterStatus.STATUS_RIBBONOUT;
                case STATUS_PAPER_JAM:
                    return PrinterStatus.STATUS_PAPERJAM;
                case STATUS_RIBBON_ERRORS:
                    return PrinterStatus.STATUS_RIBBONERR;
                case STATUS_PAPER_DEFINITION_ERROR:
                    return PrinterStatus.STATUS_PAPERERR;
                case STATUS_DATA_ERROR:
                    return PrinterStatus.STATUS_DATAERR;
                case STATUS_HEAD_VOLTAGE_ERROR:
                case STATUS_USB_POWER_SUPPLY_ERROR:
                case STATUS_HEAD_POSITION_ERROR:
                case STATUS_POWER_SUPPLY_FUN_STOPPED:
                case STATUS_CUTTER_ERROR:
                case STATUS_PINCH_ROLLER_POSITION_ERROR:
                case STATUS_ABNORMAL_HEAD_TEMPERATURE:
                case STATUS_ABNORMAL_MEDIA_TEMPERATURE:
                case STATUS_ABNORMAL_TEMPERATURE_PAPER:
                case STATUS_RIBBON_TENSION_ERROR:
                case STATUS_RFID_MODULE_ERROR:
                case STATUS_RS422_COMMUNICATION_ERROR:
                    return PrinterStatus.STATUS_HARDWAREERR;
                default:
                    return PrinterStatus.STATUS_SYSTEMERR;
            }
        }

        #endregion IPrintSystem
    }
}
