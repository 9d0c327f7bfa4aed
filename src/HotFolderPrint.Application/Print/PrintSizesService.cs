/*
 * Builds the list of print sizes offered for each product kind. Each public method filters the
 * repository's display sizes down to those the repository reports for simplex, duplex, photobook,
 * calendar, folded card or trifold printing, then passes the filtered list to Update. Update reads
 * the application settings. With printer selection on, it keeps every entry and labels each one
 * with the printer name from the first printer list PrintersListService yields. With it off, it
 * collapses the list to one entry per size. Both branches let the repository sort the list before
 * returning it.
 */
using HotFolderPrint.Application.Printers.List;
using HotFolderPrint.Application.Printers.Repositories;
using HotFolderPrint.Application.Settings;
using System.Reactive.Linq;

namespace HotFolderPrint.Application.Print
{
    public class PrintSizesService
    {
        private readonly IPrintersRepository _printersRepo;
        private readonly PrintersListService _printersListService;
        private readonly IApplicationSettingsRepository _applicationSettingsRepos;

        public PrintSizesService(
            IPrintersRepository printersRepo,
            PrintersListService printersListService,
            IApplicationSettingsRepository applicationSettingsRepos)
        {
            _printersRepo = printersRepo;
            _printersListService = printersListService;
            _applicationSettingsRepos = applicationSettingsRepos;
        }

        public async Task<List<DisplayPrintSize>> GetSimplexPrintSizes()
        {
            var displayPrintSizes = _printersRepo.GetDisplayPrintSizes();
            var printSizes = _printersRepo.GetSimplexPrintSizes();
            // Keeps only display entries whose size string is in the simplex set. If that set is
            // empty, the result is an empty list.
            var filteredPrintSizes = displayPrintSizes.Where(x => printSizes.Contains(x.PrintSize)).ToList();

            return await Update(filteredPrintSizes);
        }

        public async Task<List<DisplayPrintSize>> GetDuplexPrintSizes()
        {
            var displayPrintSizes = _printersRepo.GetDisplayPrintSizes();
            var printSizes = _printersRepo.GetDuplexPrintSizes();
            var filteredPrintSizes = displayPrintSizes.Where(x => printSizes.Contains(x.PrintSize)).ToList();

            return await Update(filteredPrintSizes);
        }
        public async Task<List<DisplayPrintSize>> GetPhotobookPrintSizes()
        {
            var displayPrintSizes = _printersRepo.GetDisplayPrintSizes();
            var printSizes = _printersRepo.GetAvailablePhotobookPrintSize();
            var filteredPrintSizes = displayPrintSizes.Where(x => printSizes.Contains(x.PrintSize)).ToList();

            return await Update(filteredPrintSizes);
        }

        public async Task<List<DisplayPrintSize>> GetCalendarPrintSizes()
        {
            var displayPrintSizes = _printersRepo.GetDisplayPrintSizes();
            var printSize = _printersRepo.GetAvailableCalendarPrintSize();
            // The calendar lookup returns a single size, so entries match by equality instead of
            // Contains. Entries from every serial carrying that size are kept.
            var filteredPrintSizes = displayPrintSizes.Where(x => x.PrintSize == printSize).ToList();

            return await Update(filteredPrintSizes);
        }

        public async Task<List<DisplayPrintSize>> GetFoldedCardPrintSizes()
        {
            var displayPrintSizes = _printersRepo.GetDisplayPrintSizes();
            var printSizes = _printersRepo.GetAvailableFoldedCardPrintSize();
            var filteredPrintSizes = displayPrintSizes.Where(x => printSizes.Contains(x.PrintSize)).ToList();

            return await Update(filteredPrintSizes);
        }

        public async Task<List<DisplayPrintSize>> GetTrifoldSimplexPrintSizes()
        {
            var displayPrintSizes = _printersRepo.GetDisplayPrintSizes();
            var printSizes = _printersRepo.GetAvailableTrifoldSimplexPrintSize();
            var filteredPrintSizes = displayPrintSizes.Where(x => printSizes.Contains(x.PrintSize)).ToList();
            return await Update(filteredPrintSizes);
        }

        public async Task<List<DisplayPrintSize>> GetTrifoldDuplexPrintSizes()
        {
            var displayPrintSizes = _printersRepo.GetDisplayPrintSizes();
            var printSizes = _printersRepo.GetAvailableTrifoldDuplexPrintSize();
            var filteredPrintSizes = displayPrintSizes.Where(x => printSizes.Contains(x.PrintSize)).ToList();
            return await Update(filteredPrintSizes);
        }

        /// <summary>
        /// Works on the list it is given. PrinterName is set on the very objects in that list, so
        /// anyone holding those entries sees the new names.
        /// </summary>
        private async Task<List<DisplayPrintSize>> Update(List<DisplayPrintSize> displayPrintSizes)
        {
            var applicationSettings = await _applicationSettingsRepos.GetAsync();

            if (applicationSettings.PrinterSelection)
            {
                var printerNames = new Dictionary<string, string>();
                // One entry per serial is enough to look up each printer. It also keeps
                // printerNames.Add below from ever meeting a duplicate key.
                var uniquePrintSizes = displayPrintSizes.DistinctBy(x => x.SerialNumber).ToList();
                // Awaits the first printer list the observable yields. The method does not go on
                // until one is available.
                var printers = await Observable.FirstAsync(_printersListService.Printers);

                foreach (var displayPrintSize in uniquePrintSizes)
                {
                    var printer = printers.FirstOrDefault(x => x.SerialNumber == displayPrintSize.SerialNumber);

                    if (printer != null)
                        printerNames.Add(displayPrintSize.SerialNumber, printer.Name);
                }

                foreach (var displayPrintSize in displayPrintSizes)
                {
                    // Entries whose serial has no printer in that list, or whose printer name is
                    // empty, keep the PrinterName they already had.
                    if (printerNames.TryGetValue(displayPrintSize.SerialNumber, out var printerName) && !string.IsNullOrEmpty(printerName))
                    {
                        displayPrintSize.PrinterName = printerName;
                    }
                }

                // The sort call returns nothing that is used, so the order returned is whatever
                // order it leaves in this list.
                _printersRepo.SortDisplayPrintSizes(displayPrintSizes);
                return displayPrintSizes;
            }
            else
            {
                // remove duplicate print sizes
                displayPrintSizes = displayPrintSizes.DistinctBy(x => x.PrintSize).ToList();

                // DistinctBy keeps the first entry for each size. For example, entries for one
                // size on serial S1 and then S2 leave only the S1 entry, along with its printer
                // name.
                _printersRepo.SortDisplayPrintSizes(displayPrintSizes);
                return displayPrintSizes;
            }
        }

    }
}
