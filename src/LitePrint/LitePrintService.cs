/*
 * Queues print jobs, sends them to printer devices exposed by IPrintSystem, and tracks printer
 * status for callers and event subscribers. GetPrintSizes builds the map of which devices support
 * each print size, and StartPrinting rejects any job whose size is not in that map, so
 * GetPrintSizes has to run with devices attached before jobs can print. Each StartPrinting call
 * copies the regular queue and tries the job's candidate devices in round-robin order per print
 * size. Jobs that can share a multicut sheet are held in per-size groups until enough images
 * arrive or a timeout passes. Shared lists and dictionaries are read and changed by most methods,
 * and only GetPrinterInfo and GetPrintSizes take the lock.
 */
using LitePrint.Models;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

namespace LitePrint
{
    public class LitePrintService : ILitePrintService
    {
        public static bool PausePrintService { get; set; }

        /// <summary>
        /// Static, so GetPrinterInfo and GetPrintSizes are serialized across every instance of the
        /// service, not just within one.
        /// </summary>
        private static readonly object _lockObject = new object();

        /// <summary>
        /// Regular pending jobs. A job leaves this list when it is sent, fails its size check, is
        /// moved into a multicut group, or is removed by DeletePrintJob.
        /// </summary>
        private readonly List<PrintJobModel> _printJobModels = new List<PrintJobModel>();
        /// <summary>
        /// Cached printer info. Entries are matched by printer type and serial number and updated
        /// in place with Copy, so the list returned by GetPrinterInfo keeps changing after later
        /// refreshes.
        /// </summary>
        private readonly List<PrinterInfoModel> _printerInfoModels = new List<PrinterInfoModel>();
        /// <summary>
        /// Device id to printer type, filled by GetPrinters. While jobs are queued the existing map
        /// is kept, so device ids stay stable for those jobs.
        /// </summary>
        private Dictionary<int, PrinterTypes> _printerTypes;
        private readonly IPrintSystem _printSystem;
        /// <summary>
        /// Stays null if Settings.json is missing. SetMultiCutTimeout and the timeout fallback in
        /// PrintMultiCutImages read it without a null check.
        /// </summary>
        private SettingsModel _settingsModel;
        private readonly ILogger<ILitePrintService> _logger;

        /// <summary>
        /// Result of the last successful GetPrintSizes query. It is returned unchanged while
        /// printing or while a shrinking device list is treated as transient.
        /// </summary>
        private Dictionary<int, DevicePrintSizeModel> _devicePrintSizeModels;
        /// <summary>
        /// Inverse index built by GetPrintSizes: print size, then device, then that device's size
        /// model. GetDevices and StartPrinting index it directly, so a job's size must already be a
        /// key here.
        /// </summary>
        private Dictionary<string, Dictionary<int, PrintSizeModel>> _printSizeModels = new Dictionary<string, Dictionary<int, PrintSizeModel>>();
        /// <summary>
        /// Round-robin cursor per print size into the device list from GetDevices. It advances
        /// after each successful print and resets to 0 when it runs past the end.
        /// </summary>
        private readonly Dictionary<string, int> _printSizesIndex = new Dictionary<string, int>();
        /// <summary>
        /// Jobs waiting to be combined on one multicut sheet, grouped by print size. The first
        /// entry's timestamp decides when PrintMultiCutImages sends the group anyway.
        /// </summary>
        private readonly Dictionary<string, List<MultiCutPrintJobModel>> _multiCutPrintJobModels = new Dictionary<string, List<MultiCutPrintJobModel>>();

        private List<IcmModel> _icmModels;
        private List<PrinterSettingsModel> _printerSettingsModels;

        /// <summary>
        /// Required media lot substring per printer type. Only the first value set for a type is
        /// kept.
        /// </summary>
        private Dictionary<PrinterTypes, string> _mediaLots = new Dictionary<PrinterTypes, string>();

        public event PrinterDelegate PrinterEvent;
        public event PrintDelegate PrintEvent;

        /// <summary>
        /// The loaders only read files, so calling them before the fields are assigned does not
        /// depend on the print system or logger.
        /// </summary>
        public LitePrintService(IPrintSystem printSystem, ILogger<ILitePrintService> logger)
        {
            LoadSettingsModel();
            LoadIcmModels();

            _printSystem = printSystem;
            _logger = logger;
        }

        /// <summary>
        /// Always call if necessary before calling GetPrintSizes
        /// </summary>
        public void Initialize()
        {
            // The printer info cache is kept while jobs are pending, so statuses such as the
            // sticky panoramic ribbon-out flag survive an Initialize during printing.
            if (!IsPrinting())
            {
                _printerInfoModels.Clear();
            }

            // These loaders do nothing once their data is loaded, so only the print system is
            // re-initialized on later calls.
            LoadSettingsModel();
            LoadIcmModels();
            _printSystem.Initialize();
        }

        /// <summary>
        /// Load the configuration files (settings, icm, print sizes)
        /// </summary>
        public void LoadConfiguration()
        {
            // Same loaders as Initialize, but the printer info cache is left untouched.
            LoadSettingsModel();
            LoadIcmModels();
            _printSystem.Initialize();
        }

        private void LoadSettingsModel()
        {
            // Loads only once. Later calls keep the first model even if the file changes, and a
            // missing file leaves the field null for the next attempt.
            if (_settingsModel == null)
            {
                string file = "./Res/Settings.json".GetResourceFilePath();
                if (File.Exists(file))
                {
                    _settingsModel = JsonConvert.DeserializeObject<SettingsModel>(File.ReadAllText(file));
                }
            }
        }

        private void LoadIcmModels()
        {
            // Reloads when the list is null or was deserialized empty. A non-empty list is never
            // refreshed.
            if (_icmModels == null || _icmModels.Count == 0)
            {
                string file = "./Res/ICM/IcmConfigurations.json".GetResourceFilePath();
                if (File.Exists(file))
                {
                    _icmModels = JsonConvert.DeserializeObject<List<IcmModel>>(File.ReadAllText(file));
                }
            }
        }

        /// <summary>
        /// Add a print job to the service
        /// </summary>
        /// <param name="printJobModel"></param>
        public void Print(PrintJobModel printJobModel)
        {
            // Only enqueues the job. Nothing is sent until StartPrinting, and duplicate Ids are
            // not checked here.
            _printJobModels.Add(printJobModel);
        }

        /// <summary>
        /// Delete a print job from the service
        /// </summary>
        /// <param name="id">Print job id</param>
        /// <returns></returns>
        public bool DeletePrintJob(string id)
        {
            // Searches the regular queue first, then every multicut group. Only the first job with
            // a matching Id is removed, and false means the Id was not found, which also covers
            // jobs already handed to the printer.
            PrintJobModel printJobModel = _printJobModels.FirstOrDefault(x => x.Id == id);
            if (printJobModel != null)
            {
                _logger.LogInformation("Delete print job " + id);
                _printJobModels.Remove(printJobModel);
                return true;
            }
            else
            {
                foreach (string printSize in _multiCutPrintJobModels.Keys)
                {
                    // Returning right after Remove matters: the list being searched belongs to the
                    // dictionary being enumerated, so the loop does not continue after the change.
                    MultiCutPrintJobModel multiCutPrintJobModel = _multiCutPrintJobModels[printSize].FirstOrDefault(x => x.PrintJob.Id == id);
                    if (multiCutPrintJobModel != null)
                    {
                        _logger.LogInformation("Delete multicut print job " + id);
                        _multiCutPrintJobModels[printSize].Remove(multiCutPrintJobModel);
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Get printer info.  Results immediate, if you need a call back use PrinterEvent
        /// </summary>
        /// <returns></returns>
        public List<PrinterInfoModel> GetPrinterInfo()
        {
            lock (_lockObject)
            {
                // Up to five polls with 2 second sleeps between them, about 8 seconds at most, all
                // while holding the lock. StartPrinting and PrintMultiCutImages call this after
                // sends, so those calls can block for as long.
                int count = 5;

                for (int i = 0; i < count; i++)
                {
                    // Serials seen in this pass. Any cached printer missing from this list is
                    // marked offline below.
                    List<string> serialNumbers = new List<string>();

                    GetPrinters();

                    if (_printerTypes != null)
                    {
                        foreach (int device in _printerTypes.Keys)
                        {
                            PrinterInfoModel printerInfoModel = _printSystem.GetPrinterInfo(device);
                            if (printerInfoModel != null)
                            {
                                // A media lot mismatch replaces whatever status the device
                                // reported.
                                if (_mediaLots.ContainsKey(printerInfoModel.PrinterTypesValue) && !HasCorrectMedia(device, _mediaLots[printerInfoModel.PrinterTypesValue]))
                                {
                                    printerInfoModel.Status = PrinterStatus.STATUS_INVALID_MEDIATYPE;
                                }

                                PrinterInfoModel printerInfo = _printerInfoModels.FirstOrDefault(x => x.PrinterType == printerInfoModel.PrinterType && x.SerialNumber == printerInfoModel.SerialNumber);

                                if (printerInfo == null)
                                {
                                    _printerInfoModels.Add(printerInfoModel);
                                }
                                else
                                {
                                    // Keeps a ribbon-out flag set by UpdatePrinterInfo even though
                                    // the device now reports OK. Only a non-OK report, or clearing
                                    // the cache in Initialize, removes that flag.
                                    if (printerInfoModel.Status == PrinterStatus.STATUS_OK && printerInfo.Status == PrinterStatus.STATUS_PANORAMIC_RIBBONOUT)
                                    {
                                        printerInfo.Copy(printerInfoModel); // dont change to ribbonout status here
                                        printerInfo.Status = PrinterStatus.STATUS_PANORAMIC_RIBBONOUT;
                                    }
                                    else
                                    {
                                        printerInfo.Copy(printerInfoModel);
                                    }
                                }

                                serialNumbers.Add(printerInfoModel.SerialNumber);
                            }
                        }
                    }

                    bool refresh = false;

                    // Cached printers that were not seen are set offline and trigger another poll.
                    // The loop stops at the first pass that sees every cached printer.
                    foreach (PrinterInfoModel printerInfo in _printerInfoModels)
                    {
                        if (!serialNumbers.Contains(printerInfo.SerialNumber))
                        {
                            printerInfo.Status = PrinterStatus.STATUS_OFFLINE;
                            refresh = true;
                        }
                    }

                    if (!refresh)
                    {
                        break;
                    }

                    // Skips the sleep after the last attempt, so five failed passes sleep four
                    // times.
                    if ((i + 1) < count)
                    {
                        Thread.Sleep(2000);
                    }
                }

                // Subscribers get a snapshot copy, but the caller gets the live cache list.
                PrinterEventHandler(new PrinterEventArgs() { PrinterInfoModels = new List<PrinterInfoModel>(_printerInfoModels) });
                return _printerInfoModels;
            }
        }

        /// <summary>
        /// Get print sizes
        /// </summary>
        /// <returns></returns>
        public Dictionary<int, DevicePrintSizeModel> GetPrintSizes()
        {
            // While jobs are pending, the cached map is returned without querying, so queued jobs
            // keep the device layout they were accepted against.
            if (IsPrinting())
            {
                return _devicePrintSizeModels;
            }

            lock (_lockObject)
            {
                Dictionary<int, DevicePrintSizeModel> devicePrintSizeModels = _printSystem.GetPrintSizes();
                Dictionary<string, Dictionary<int, PrintSizeModel>> printSizeModels = new Dictionary<string, Dictionary<int, PrintSizeModel>>();

                // A null query result keeps the cached map if any previously known device still
                // reports online. Otherwise both caches are cleared and null is returned.
                if (devicePrintSizeModels == null)
                {
                    if (_devicePrintSizeModels != null)
                    {
                        foreach (int device in _devicePrintSizeModels.Keys)
                        {
                            if (_printSystem.IsDeviceOnline(device))
                            {
                                // device online, return printer sizes
                                return _devicePrintSizeModels;
                            }
                        }
                    }

                    _devicePrintSizeModels = null;
                    _printSizeModels?.Clear();
                    return null;
                }

                // Fewer devices than before is treated as transient when every previously known
                // device is still online. For example, with a cached map of {1,2} and a new map of
                // {1}, if devices 1 and 2 both report online the old map is returned and the index
                // is not rebuilt.
                if (_devicePrintSizeModels != null && devicePrintSizeModels.Keys.Count < _devicePrintSizeModels.Keys.Count)
                {
                    bool offLine = false;

                    foreach (int device in _devicePrintSizeModels.Keys)
                    {
                        if (!_printSystem.IsDeviceOnline(device))
                        {
                            offLine = true;
                            _logger.LogInformation("Device is offline " + _devicePrintSizeModels[device].SerialNumber);
                            break;
                        }
                    }

                    if (!offLine)
                    {
                        return _devicePrintSizeModels;
                    }
                }

                // Rebuilds the inverse index. If a device lists the same size twice, only the
                // first model for that device is kept.
                foreach (int device in devicePrintSizeModels.Keys)
                {
                    foreach (PrintSizeModel printSizeModel in devicePrintSizeModels[device].PrintSizeModels)
                    {
                        if (!printSizeModels.ContainsKey(printSizeModel.PrintSize))
                        {
                            printSizeModels.Add(printSizeModel.PrintSize, new Dictionary<int, PrintSizeModel>());
                        }

                        if (!printSizeModels[printSizeModel.PrintSize].ContainsKey(device))
                        {
                            printSizeModels[printSizeModel.PrintSize].Add(device, printSizeModel);
                        }
                    }
                }

                _devicePrintSizeModels = devicePrintSizeModels;
                _printSizeModels = printSizeModels;

                return _devicePrintSizeModels;
            }
        }

        /// <summary>
        /// Get the current print size for a printer for use in ICM tool
        /// </summary>
        /// <param name="serialnumber"></param>
        /// <returns></returns>
        public DevicePrintSizeModel GetCurrentPrintSizes(string serialnumber)
        {
            if (_devicePrintSizeModels != null)
            {
                // Linear scan by serial over a snapshot of the values. Returns null when no sizes
                // are cached or no device has that serial.
                foreach (DevicePrintSizeModel devicePrintSizeModel in _devicePrintSizeModels.Values.ToList())
                {
                    if (devicePrintSizeModel.SerialNumber == serialnumber)
                    {
                        return devicePrintSizeModel;
                    }
                }
            }

            return null;
        }

        public Dictionary<int, DevicePrintSizeModel> GetCurrentPrintSizes()
        {
            return _devicePrintSizeModels;
        }

        /// <summary>
        /// Get all possible print sizes, used in ICT tool
        /// </summary>
        /// <returns></returns>
        public List<PrintSizeModel> GetAllPrintSizes()
        {
            return _printSystem.GetAllPrintSizes();
        }

        /// <summary>
        /// Is the service still printing
        /// </summary>
        /// <returns></returns>
        public bool IsPrinting()
        {
            // Counts as printing when any regular job is queued or any multicut group still holds
            // a job.
            bool isPrinting = _printJobModels.Any();

            if (!isPrinting)
            {
                foreach (string key in _multiCutPrintJobModels.Keys)
                {
                    if (_multiCutPrintJobModels[key].Any())
                    {
                        isPrinting = true;
                        break;
                    }
                }
            }

            return isPrinting;
        }

        /// <summary>
        /// Set printer settings
        /// </summary>
        /// <param name="printerSettingsModels"></param>
        public void SetPrinterSettings(List<PrinterSettingsModel> printerSettingsModels)
        {
            // Stores the caller's list itself. GetDevices, GetPrintLayout and UpdatePrintJob read
            // it on every later print.
            _printerSettingsModels = printerSettingsModels;
        }

        /// <summary>
        /// Return if media lot matches prefix
        /// </summary>
        /// <param name="prefix"></param>
        /// <returns></returns>
        public bool HasCorrectMedia(int device, string prefix)
        {
            // Matches when the device's lot number contains the prefix, using a case-sensitive
            // ordinal comparison. A null or empty lot number fails the check.
            string mediaLotNo = _printSystem.GetMediaLotNo(device);
            return !string.IsNullOrEmpty(mediaLotNo) && mediaLotNo.Contains(prefix);
        }

        /// <summary>
        /// Set media lots
        /// </summary>
        /// <param name="printerTypes"></param>
        /// <param name="prefix"></param>
        public void SetMediaLot(PrinterTypes printerTypes, string prefix)
        {
            // Later calls for a type that is already set are ignored, so the prefix cannot be
            // changed through this method.
            if (!_mediaLots.ContainsKey(printerTypes))
            {
                _mediaLots.Add(printerTypes, prefix);
            }
        }

        /// <summary>
        /// Set multicut timeout
        /// </summary>
        /// <param name="multiCutTimeout"></param>
        public void SetMultiCutTimeout(int multiCutTimeout)
        {
            // Writes into the loaded settings model, so Settings.json must have been loaded.
            _settingsModel.MultiCutTimeout = multiCutTimeout;
        }

        /// <summary>
        /// Start printing
        /// </summary>
        public void StartPrinting()
        {
            // With no regular jobs, the call only flushes multicut groups whose timeout has
            // passed.
            if (!_printJobModels.Any())
            {
                PrintMultiCutImages();
                return;
            }

            GetPrinters();

            // check for printers
            if (_printerTypes == null || !_printerTypes.Any())
            {
                return;
            }

            // clone print jobs
            List<PrintJobModel> printJobModels = new List<PrintJobModel>();
            // Works on a copy because jobs are removed from _printJobModels inside the loop.
            printJobModels.AddRange(_printJobModels);
            // Devices whose panoramic ribbon was short for some job. UpdatePrinterInfo later marks
            // them ribbon-out.
            List<int> panoDevices = new List<int>();

            // iterate print jobs
            foreach (PrintJobModel printJobModel in printJobModels)
            {
                // Runs before every job. PrintMultiCutImages holds back any size that still has a
                // regular job queued, so a group waits for same-size jobs that could join it.
                PrintMultiCutImages();

                if (printJobModel == null)
                {
                    continue;
                }

                // check supported printer sizes
                if (!_printSizeModels.ContainsKey(printJobModel.PrintSize))
                {
                    _logger.LogError("Print size doesn't contain " + printJobModel.PrintSize);
                    printJobModel.Status = ImageStatus.Failed;
                    PrintEventHandler(printJobModel);
                    _printJobModels.Remove(printJobModel);
                    continue;
                }

                // get printer devices and printer layout
                Dictionary<int, PrintLayoutModel> printDevices = GetDevices(printJobModel);
                List<int> devices = printDevices.Keys.ToList();

                // hold start of printer index for printer queue
                if (!_printSizesIndex.ContainsKey(printJobModel.PrintSize))
                {
                    _printSizesIndex.Add(printJobModel.PrintSize, 0);
                }

                // get first device in print queue, device will be sorted by last that printed
                int deviceIndex = _printSizesIndex[printJobModel.PrintSize];

                // get count of devices that support print
                int deviceCount = devices.Count;

                // add print job to collection
                List<PrintJobModel> prints = new List<PrintJobModel> { printJobModel };
                bool multicut = false;
                // Duplex sizes need at least two free buffers, others need at least one, because
                // the comparison below is strictly greater than.
                int freeBufferMin = printJobModel.PrintSize.IsDuplex() ? 1 : 0;
                bool pano = false;

                // iterate devices
                for (int i = 0; i < deviceCount; i++)
                {
                    if (deviceIndex >= deviceCount)
                    {
                        deviceIndex = 0;
                        _printSizesIndex[printJobModel.PrintSize] = 0;
                    }

                    int device = devices[deviceIndex];
                    PrinterStatus status = _printSystem.GetPrinterStatusDirect(device);

                    // check printer status and free buffer count
                    if ((status == PrinterStatus.STATUS_OK || status == PrinterStatus.STATUS_PRINTING) && _printSystem.GetFreeBufferCount(device) > freeBufferMin)
                    {
                        // A device with the wrong media lot is skipped. The continue bypasses the
                        // increment at the bottom, so the index moves forward only once.
                        if (_printerTypes.ContainsKey(device) && _mediaLots.ContainsKey(_printerTypes[device]) && !HasCorrectMedia(device, _mediaLots[_printerTypes[device]]))
                        {
                            deviceIndex++;
                            continue;
                        }

                        if (printJobModel.PrintSize.IsPanoramic())
                        {
                            // check panoramic ribbon count
                            int mediaRemaining = _printSystem.GetMediaRemaining(device);

                            // A device that is already printing is assumed to use one more unit.
                            // For example, 3 remaining while printing counts as 2, and a size
                            // needing 3 panels skips that device and sets pano.
                            if (status == PrinterStatus.STATUS_PRINTING)
                            {
                                mediaRemaining--;
                            }

                            if (mediaRemaining < printJobModel.PrintSize.GetPanoramicPanels())
                            {
                                deviceIndex++;
                                pano = true;
                                continue;
                            }
                        }

                        // get image count for multicut
                        int multiCutImageCount = _printSystem.GetMulticutImageCount(_printSizeModels[printJobModel.PrintSize][device]); // 1, 2, 4, 6
                        int imagesRequired = _printSizeModels[printJobModel.PrintSize][device].PrintPanelFront.PrintDefinition.ImagesRequired;

                        // Uses the multicut path when the device cuts several images per sheet and
                        // the job has one copy, or when the size definition itself needs more than
                        // one image.
                        if ((multiCutImageCount > 1 && printJobModel.Copies <= 1) || imagesRequired > 1)
                        {
                            // combine jobs for multicut printing
                            bool useOneImage = false;

                            // DS620 and DS820 printers with an unused ribbon set useOneImage.
                            if (_printerTypes.ContainsKey(device) && (_printerTypes[device] == PrinterTypes.DS620 || _printerTypes[device] == PrinterTypes.DS820) && _printSystem.IsUnusedRibbon(device))
                            {
                                useOneImage = true;
                            }

                            // Caps the batch size at imagesRequired. For example, a count of 4
                            // with imagesRequired 2 batches only 2 jobs.
                            if ((useOneImage || printJobModel.Copies > 1) && multiCutImageCount > imagesRequired)
                            {
                                multiCutImageCount = imagesRequired;
                            }

                            // With useOneImage and imagesRequired 1, the job skips grouping and
                            // prints alone.
                            if (!useOneImage || imagesRequired > 1)
                            {
                                if (!_multiCutPrintJobModels.ContainsKey(printJobModel.PrintSize))
                                {
                                    _multiCutPrintJobModels.Add(printJobModel.PrintSize, new List<MultiCutPrintJobModel>());
                                }

                                // Holds the job while the group plus this job is still short of a
                                // sheet. With a count of 4: 2 waiting gives 3, so the job is held
                                // and moved out of the queue; 3 waiting gives 4, so it prints this
                                // job plus the 3 waiting ones.
                                if ((_multiCutPrintJobModels[printJobModel.PrintSize].Count + 1) < multiCutImageCount)
                                {
                                    _multiCutPrintJobModels[printJobModel.PrintSize].Add(new MultiCutPrintJobModel { PrintJob = printJobModel, DateTimeStamp = DateTime.Now });
                                    _printJobModels.Remove(printJobModel);
                                    break;
                                }

                                _multiCutPrintJobModels[printJobModel.PrintSize].ForEach(x => prints.Add(x.PrintJob));
                                multicut = true;
                            }
                        }

                        // update print job colour based on printer type
                        UpdatePrintJob(device, _printerTypes[device], prints);

                        // remove all removed prints from multicut and regular printing queue
                        if (!RemovePrintJobs(printJobModel.PrintSize, prints))
                        {
                            pano = false;
                            break;
                        }

                        // update print status
                        _printSystem.UpdatePrintJobStatus(prints, ImageStatus.Processing);
                        PrintEventHandlerList(prints);

                        // print
                        _printSystem.Print(device, prints, printDevices[device]);
                        PrintEventHandlerList(prints);

                        // remove print job, will make the next print use the next device
                        _printJobModels.Remove(printJobModel);
                        _printSizesIndex[printJobModel.PrintSize]++;

                        // remove multicut jobs
                        if (multicut)
                        {
                            // The group is cleared only after its jobs have been handed to the
                            // printer with this one.
                            _multiCutPrintJobModels[printJobModel.PrintSize].Clear();
                        }

                        pano = false;

                        // Refreshes status after a send. This can block for several seconds (see
                        // GetPrinterInfo).
                        GetPrinterInfo();
                        break; // exit the for loop
                    }
                    else if (status != PrinterStatus.STATUS_OK && status != PrinterStatus.STATUS_PRINTING)
                    {
                        // Only an unhealthy status triggers a refresh. A healthy device with full
                        // buffers is skipped without one.
                        GetPrinterInfo();
                    }

                    deviceIndex++;
                }

                // pano stays set when a device was short of ribbon and no send cleared it. Every
                // candidate device for this job is then recorded, not only the short one.
                if (pano)
                {
                    panoDevices.AddRange(devices.Where(device => !panoDevices.Contains(device)));
                }
            }

            if (panoDevices.Count > 0)
            {
                UpdatePrinterInfo(panoDevices);
            }
        }

        /// <summary>
        /// Multicut print jobs
        /// </summary>
        private void PrintMultiCutImages()
        {
            // Only the lists held in the dictionary are changed inside this loop, never its keys,
            // so enumerating the keys stays valid.
            foreach (string printSize in _multiCutPrintJobModels.Keys)
            {
                if (!_multiCutPrintJobModels[printSize].Any())
                {
                    continue;
                }

                // get first job
                MultiCutPrintJobModel multiCutPrintJobModel = _multiCutPrintJobModels[printSize].First();

                // get datetime timeout
                DateTime dateTimeTimeout = multiCutPrintJobModel.PrintJob.MultiCutTimeout > 0 ? multiCutPrintJobModel.DateTimeStamp.AddSeconds(multiCutPrintJobModel.PrintJob.MultiCutTimeout) : multiCutPrintJobModel.DateTimeStamp.AddSeconds(_settingsModel.MultiCutTimeout);

                // check if there is a new print job with the same size
                bool newPrintJobModel = _printJobModels.Any(x => x.PrintSize == printSize);

                // check timeout
                if (dateTimeTimeout < DateTime.Now && !newPrintJobModel && _printSizeModels.ContainsKey(printSize))
                {
                    // get printer devices and printer layout
                    Dictionary<int, PrintLayoutModel> printDevices = GetDevices(multiCutPrintJobModel.PrintJob);
                    List<int> devices = printDevices.Keys.ToList();

                    // assign prints
                    List<PrintJobModel> prints = new List<PrintJobModel>();
                    _multiCutPrintJobModels[printSize].ForEach(x => prints.Add(x.PrintJob));

                    // hold start of printer index for printer queue
                    if (!_printSizesIndex.ContainsKey(multiCutPrintJobModel.PrintJob.PrintSize))
                    {
                        _printSizesIndex.Add(multiCutPrintJobModel.PrintJob.PrintSize, 0);
                    }

                    // get first device in print queue, device will be sorted by last that printed
                    int deviceIndex = _printSizesIndex[multiCutPrintJobModel.PrintJob.PrintSize];

                    // get count of devices that support print
                    int deviceCount = devices.Count;

                    // iterate devices
                    for (int i = 0; i < deviceCount; i++)
                    {
                        if (deviceIndex >= deviceCount)
                        {
                            deviceIndex = 0;
                            _printSizesIndex[multiCutPrintJobModel.PrintJob.PrintSize] = 0;
                        }

                        int device = devices[deviceIndex];
                        PrinterStatus status = _printSystem.GetPrinterStatusDirect(device);

                        // check printer status and free buffer count
                        if ((status == PrinterStatus.STATUS_OK || status == PrinterStatus.STATUS_PRINTING) && _printSystem.GetFreeBufferCount(device) > 0)
                        {
                            // update print job colour based on printer type
                            UpdatePrintJob(device, _printerTypes[device], prints);

                            // remove all removed prints from multicut and regular printing queue
                            if (!RemovePrintJobs(printSize, prints))
                            {
                                break;
                            }

                            // update print status
                            _printSystem.UpdatePrintJobStatus(prints, ImageStatus.Processing);
                            PrintEventHandlerList(prints);

                            // print
                            _printSystem.Print(device, prints, printDevices[device]);
                            PrintEventHandlerList(prints);

                            // remove multicut jobs
                            _multiCutPrintJobModels[printSize].Clear();
                            _printSizesIndex[multiCutPrintJobModel.PrintJob.PrintSize]++;

                            GetPrinterInfo();
                            break; // exit the for loop
                        }

                        deviceIndex++;
                    }
                }

                // Runs for every non-empty group, whether or not it was sent, so each pending size
                // can add several seconds to this call.
                GetPrinterInfo();
            }
        }

        private void PrinterEventHandler(PrinterEventArgs printerEventArgs)
        {
            PrinterEvent?.Invoke(printerEventArgs);
        }

        private void PrintEventHandler(PrintJobModel printJobModel)
        {
            PrintEvent?.Invoke(printJobModel);
        }

        private void PrintEventHandlerList(List<PrintJobModel> printJobModels)
        {
            // Raises one event per job with its current status. Jobs that are SentToPrinter or
            // Failed are then changed to a notify status and raised a second time, so subscribers
            // see two events for them.
            printJobModels.ForEach(x =>
            {
                PrintEvent?.Invoke(x);
                if (x.Status is ImageStatus.SentToPrinter or ImageStatus.Failed)
                {
                    x.Status = x.Status == ImageStatus.Failed ? ImageStatus.NotifyJobCanceledWithError : ImageStatus.NotifyJobCompleted;
                    PrintEvent?.Invoke(x);
                }
            });
        }

        /// <summary>
        /// When idle, printers are always re-queried. When busy, the existing map is kept unless it
        /// is empty, so device ids used by queued jobs do not shift.
        /// </summary>
        private void GetPrinters()
        {
            // check if there are print jobs
            if (!IsPrinting())
            {
                // no print jobs, get latest printers
                _printerTypes = _printSystem.GetPrinters();
            }
            else
            {
                // has print job, check if list is empty, otherwise get printers
                if (_printerTypes == null || !_printerTypes.Any())
                {
                    _printerTypes = _printSystem.GetPrinters();
                }
            }
        }

        /// <summary>
        /// Call before Print
        /// </summary>
        /// <param name="device"></param>
        /// <param name="printerTypes"></param>
        private void UpdatePrintJob(int device, PrinterTypes printerTypes, List<PrintJobModel> printJobModels)
        {
            PrinterSettingsModel printerSettingsModel = null;
            string serialnumber = _printSystem.GetSerialNumber(device);
            MediaTypes mediaTypes = _printSystem.GetMediaType(device, printerTypes);

            if (_printerSettingsModels != null)
            {
                printerSettingsModel = _printerSettingsModels.FirstOrDefault(x => x.SerialNumber == serialnumber);
            }

            // The ICM config is matched on printer type and the device's current media type. With
            // no match, IcmFile on every job is left as it is.
            IcmModel icmModel = _icmModels?.FirstOrDefault(x => x.PrinterTypes == printerTypes && x.MediaTypes == mediaTypes);

            if (icmModel != null)
            {
                foreach (PrintJobModel printJobModel in printJobModels)
                {
                    // A job IcmFile of "none", compared case-insensitively, means no profile, and
                    // that job's ICM value is left unchanged.
                    if (string.Compare(printJobModel.IcmFile, "none", true) != 0)
                    {
                        if (!string.IsNullOrEmpty(printJobModel.IcmFile))
                        {
                            // A job value that is not an existing file is treated as a name
                            // relative to the config's ICM folder.
                            if (!File.Exists(printJobModel.IcmFile))
                            {
                                printJobModel.IcmFile = (icmModel.IcmFolder + "/" + printJobModel.IcmFile).GetResourceFilePath();
                            }
                        }
                        else if (printerSettingsModel != null && !string.IsNullOrEmpty(printerSettingsModel.IcmFile)) // check settings, settings overrules config, but not print job icm profile
                        {
                            // A settings value of "none" is copied to the job, so the job also
                            // prints without a profile.
                            if (string.Compare(printerSettingsModel.IcmFile, "none", true) == 0)
                            {
                                printJobModel.IcmFile = printerSettingsModel.IcmFile;
                            }
                            else if (!string.IsNullOrEmpty(printerSettingsModel.IcmFilePath) && File.Exists(printerSettingsModel.IcmFilePath))
                            {
                                printJobModel.IcmFile = printerSettingsModel.IcmFilePath;
                            }
                            else
                            {
                                printJobModel.IcmFile = (icmModel.IcmFolder + "/" + printerSettingsModel.IcmFile).GetResourceFilePath();
                            }
                        }
                        else
                        {
                            printJobModel.IcmFile = (icmModel.IcmFolder + "/" + icmModel.IcmFile).GetResourceFilePath();
                        }
                    }
                }
            }

            foreach (PrintJobModel printJobModel in printJobModels)
            {
                // Every job in the batch is stamped with the serial of the device chosen for it.
                printJobModel.SerialNumber = serialnumber;

                // Only an unset overcoat is filled in: from the printer settings if present,
                // otherwise Glossy.
                if (printJobModel.OvercoatFinishType is Overcoat.Undefined or Overcoat.OvercoatFinishTypeNotUsed)
                {
                    if (printerSettingsModel != null)
                    {
                        printJobModel.OvercoatFinishType = printerSettingsModel.Overcoat;
                    }
                    else
                    {
                        printJobModel.OvercoatFinishType = Overcoat.Glossy;
                    }
                }

                // ovecoat finish for partial mattes
                if (printerSettingsModel != null && printerSettingsModel.PartialMattes != null && printerSettingsModel.PartialMattes.ContainsKey(printJobModel.PrintSize))
                {
                    printJobModel.OvercoatFinishType = printerSettingsModel.PartialMatte;
                    printJobModel.PartialMatte = printerSettingsModel.PartialMattes[printJobModel.PrintSize];
                }
            }

            foreach (PrintJobModel printJobModel in printJobModels)
            {
                // Without printer settings, decurl is forced on, and HighDensity and HighQuality
                // keep the job's values.
                if (printerSettingsModel != null)
                {
                    printJobModel.Decurl = printerSettingsModel.Decurl ? 1u : 0u;
                    printJobModel.HighDensity = printerSettingsModel.HighDensity;
                    printJobModel.HighQuality = printerSettingsModel.HighQuality;
                }
                else
                {
                    printJobModel.Decurl = 1u;
                }
            }
        }

        /// <summary>
        /// Builds the candidate devices for a job from the devices supporting its size. A job with
        /// a serial gets only that device; otherwise, when printer settings exist, it gets devices
        /// whose settings list this size plus devices that have no settings. Layouts come only from
        /// settings, and null means no layout.
        /// </summary>
        private Dictionary<int, PrintLayoutModel> GetDevices(PrintJobModel printJobModel)
        {
            List<int> devices = _printSizeModels[printJobModel.PrintSize].Keys.ToList();
            Dictionary<int, PrintLayoutModel> printDevices = new Dictionary<int, PrintLayoutModel>();

            // If no device has the job's serial, the result is empty here and falls through to
            // every supporting device.
            if (!string.IsNullOrEmpty(printJobModel.SerialNumber))
            {
                // print to specific printer
                foreach (int device in devices)
                {
                    if (_printSystem.GetSerialNumber(device) == printJobModel.SerialNumber)
                    {
                        printDevices.Add(device, GetPrintLayout(printJobModel.SerialNumber, printJobModel.PrintSize));
                        break;
                    }
                }
            }
            else if (_printerSettingsModels != null && _printerSettingsModels.Any())
            {
                // print to devices listed in settings
                foreach (int device in devices)
                {
                    string serialNumber = _printSystem.GetSerialNumber(device);
                    PrinterSettingsModel printerSettingsModel = _printerSettingsModels.FirstOrDefault(x => x.SerialNumber == serialNumber);

                    if (printerSettingsModel != null && printerSettingsModel.PrintSizes != null && printerSettingsModel.PrintSizes.Contains(printJobModel.PrintSize))
                    {
                        printDevices.Add(device, GetPrintLayout(serialNumber, printJobModel.PrintSize));
                    }
                    else if (printerSettingsModel == null) // add in printers that don't have settings
                    {
                        printDevices.Add(device, null);
                    }
                }
            }

            // The fallback also applies when settings exist but exclude this size on every device.
            // Order follows the key order of the inverse index.
            if (!printDevices.Any())
            {
                // add all devices
                foreach (int device in devices)
                {
                    printDevices.Add(device, null);
                }
            }

            return printDevices;
        }

        private PrintLayoutModel GetPrintLayout(string serialNumber, string printSize)
        {
            PrintLayoutModel printLayoutModel = null;
            // Returns null when there are no settings for the serial, no layouts, or no layout for
            // this size.
            PrinterSettingsModel printerSettingsModel = _printerSettingsModels?.FirstOrDefault(x => x.SerialNumber == serialNumber);

            if (printerSettingsModel?.PrintLayouts != null)
            {
                printLayoutModel = printerSettingsModel.PrintLayouts.FirstOrDefault(x => x.PrintSize == printSize);
            }

            return printLayoutModel;
        }

        /// <summary>
        /// Drops from prints, in place, any job that is no longer in the regular queue or in this
        /// size's multicut group, matched by Id. Returns false when nothing remains. In
        /// StartPrinting the current job is still queued at this point, so it survives unless it
        /// was deleted.
        /// </summary>
        private bool RemovePrintJobs(string printSize, List<PrintJobModel> prints)
        {
            List<PrintJobModel> printJobModels = new List<PrintJobModel>();
            // Iterates a copy because prints is modified inside the loop.
            printJobModels.AddRange(prints);

            // remove all removed
            printJobModels.ForEach(x =>
            {
                if (!_printJobModels.Any(y => y.Id == x.Id) && (!_multiCutPrintJobModels.ContainsKey(printSize) || !_multiCutPrintJobModels[printSize].Any(y => y.PrintJob.Id == x.Id)))
                {
                    prints.Remove(x);
                }
            });

            return prints.Any();
        }

        /// <summary>
        /// Marks each listed device that now reports OK as panoramic ribbon-out in the cache.
        /// Devices missing from the cache or reporting other statuses are left alone.
        /// GetPrinterInfo then keeps the flag until a non-OK status arrives.
        /// </summary>
        private void UpdatePrinterInfo(List<int> devices)
        {
            // refresh pano
            bool refresh = false;

            foreach (int device in devices)
            {
                PrinterInfoModel printerInfoModel = _printSystem.GetPrinterInfo(device);

                if (printerInfoModel != null && printerInfoModel.Status == PrinterStatus.STATUS_OK)
                {
                    PrinterInfoModel printerInfo = _printerInfoModels.FirstOrDefault(x => x.PrinterType == printerInfoModel.PrinterType && x.SerialNumber == printerInfoModel.SerialNumber);

                    if (printerInfo != null)
                    {
                        printerInfo.Copy(printerInfoModel);
                        printerInfo.Status = PrinterStatus.STATUS_PANORAMIC_RIBBONOUT;
                        refresh = true;
                    }
                }
            }

            // The event is raised only when at least one cached entry changed.
            if (refresh)
            {
                PrinterEventHandler(new PrinterEventArgs() { PrinterInfoModels = new List<PrinterInfoModel>(_printerInfoModels) });
            }
        }
    }
}
