/*
 * Supplies default and selectable printer settings per printer type from three JSON resource
 * files: overcoat finishes, ICM configurations and partial matte options. Each file is read lazily
 * on first use and then reused. GetDefaultPrinterSettingsAsync combines these entries with the
 * already saved printer settings to choose a display name that is not yet taken. The option
 * methods list overcoat or partial matte names, or the ICM/ICC profile files in the type's profile
 * folder.
 */
using HotFolderPrint.Application.Printers.Repositories;
using Microsoft.Extensions.Logging;
using LitePrint;
using LitePrint.Models;
using HotFolderPrint.Application.FileSystem;
using HotFolderPrint.Application.Printers.Settings;

namespace HotFolderPrint.Adapters.LitePrint.Printers;

internal sealed class PrintersConfigurationRepository : IPrintersConfigurationRepository
{
    private readonly Lazy<List<OvercoatFinishModel>> _overcoatModels;
    private readonly Lazy<List<IcmModel>> _icmConfigurations;
    private readonly Lazy<List<OvercoatFinishModel>> _partialMatteConfigurations;

    private readonly IPrinterSettingsRepository _printerSettingsRepository;
    private readonly ILogger<PrintersConfigurationRepository> _logger;
    private readonly IFileSystemRepository _fileSystem;

    public PrintersConfigurationRepository(IPrinterSettingsRepository printerSettingsRepository, 
        ILogger<PrintersConfigurationRepository> logger,
        IFileSystemRepository fileSystem)
    {
        _logger = logger;
        _printerSettingsRepository = printerSettingsRepository;
        _fileSystem = fileSystem;

        // With Lazy's default thread-safety mode, each file is read at most once. An exception
        // from reading is cached and rethrown on every later access to Value.
        _overcoatModels = new Lazy<List<OvercoatFinishModel>>(() =>_fileSystem.ReadDataFromFile<OvercoatFinishModel>(_fileSystem.GetLocalFilePath("./Res/", "OvercoatFinish.json")));
        _icmConfigurations = new Lazy<List<IcmModel>>(() => _fileSystem.ReadDataFromFile<IcmModel>(_fileSystem.GetLocalFilePath("./Res/ICM/", "IcmConfigurations.json")));
        _partialMatteConfigurations = new Lazy<List<OvercoatFinishModel>>(() =>_fileSystem.ReadDataFromFile<OvercoatFinishModel>(_fileSystem.GetLocalFilePath("./Res/", "PartialMatte.json")));
    }

    public async Task<PrinterSettings> GetDefaultPrinterSettingsAsync(string printerModel, string printerType, string mediaType, string serialNumber)
    {
        var overcoatSetting = _overcoatModels.Value.FirstOrDefault(x => x.Name == printerType);

        // The first entry in file order wins. An earlier entry flagged Default is therefore chosen
        // over a later entry whose media type matches exactly.
        var icmSetting = _icmConfigurations.Value.FirstOrDefault(x => x.Name == printerType &&
                                                                      (x.MediaTypes.ToString() == mediaType || x.Default));

        // Overcoat and ICM defaults are required for a printer type, while partial matte may be
        // absent and then falls back to NONE.
        if (overcoatSetting == null || icmSetting == null)
        {
            throw new InvalidOperationException("Defaults could not be loaded.");
        }

        var partialMatteSetting = _partialMatteConfigurations.Value.FirstOrDefault(x => x.Name == printerType);

        string partialMatte = string.Empty;

        if (partialMatteSetting != null)
        {
            // First throws if the configured Overcoat value is not among the type's listed
            // options. The int value is converted back to its enum name.
            var item = partialMatteSetting.OvercoatList.First(x => x.Value == (int)partialMatteSetting.Overcoat);

            partialMatte = ((Overcoat) item.Value).ToString();
        }
        else
        {
            partialMatte = Overcoat.NONE.ToString();
        }

        var printerName = printerModel;
        // The match uses Contains, so it is a substring match. Example: for model "P" with saved
        // names "P" and "P-1", the loop tries "P-1", finds it taken, and returns "P-2". If only
        // "P-1" exists, the plain name "P" is still skipped and "P-2" is chosen.
        var existingPrinters =  (await _printerSettingsRepository.GetAllPrinterSettingsAsync()).Where(x => x.DisplayName.Contains(printerName))
            .ToList();

        if (existingPrinters.Any())
        {
            int counter = 1;
            do
            {
                printerName = $"{printerModel}-{counter++}";
            }
            while (existingPrinters.Any(x => x.DisplayName == printerName));
        }

        // The ICM file path is resolved against the local resource folder, and the new settings
        // start with an empty list of print size margins.
        return new PrinterSettings(serialNumber, printerType, printerName, 
            _fileSystem.GetLocalFilePath(icmSetting.IcmFolder, icmSetting.IcmFile), 
            overcoatSetting.Overcoat.ToString(), 
            true, partialMatte, false, false,
            mediaType,
            new List<PrintSizeMargins>());
    }

    public List<string> GetPrinterIcmProfilesOptions(string printerType)
    {
        // A null folder means the printer type has no entry in the ICM configuration file.
        var folder = _icmConfigurations.Value.Where(x => x.Name == printerType).Select(x => x.IcmFolder)
            .FirstOrDefault();

        if (folder == null)
        {
            _logger.LogError($"No profile folder loaded {printerType}");

            return new List<string>();
        }

        var directory = _fileSystem.GetLocalDirectory(folder);

        if (!Directory.Exists(directory))
        {
            _logger.LogError("Could not find ICM folder for " + printerType);
            return new();
        }

        // Only the top level of the folder is searched. Full paths are returned, with .icm files
        // listed first and .icc files after them.
        var files = Directory.GetFiles(directory, "*.icm").ToList();
        files.AddRange(Directory.GetFiles(directory, "*.icc").ToList());

        return files;
    }

    public List<string> GetPrinterOvercoatOptions(string printerType)
    {
        var overcoatModel = _overcoatModels.Value.FirstOrDefault(x => x.Name == printerType);

        if (overcoatModel == null)
        {
            throw new InvalidOperationException("Defaults could not be loaded.");
        }

        // Values that are not defined in Overcoat appear as "Undefined". An unknown printer type
        // throws here, whereas the partial matte options below return an empty list for one.
        return overcoatModel.OvercoatList
            .Select(x => Enum.GetName(typeof(Overcoat), x.Value) ?? "Undefined").ToList();
    }

    public List<string> GetPrinterPartialMatteOptions(string printerType)
    {
        var partialMatteModel = _partialMatteConfigurations.Value.FirstOrDefault(x => x.Name == printerType);

        if (partialMatteModel == null)
        {
            return new List<string>();
        }

        return partialMatteModel.OvercoatList
            .Select(x => Enum.GetName(typeof(Overcoat), x.Value) ?? "Undefined").ToList();
    }
}
