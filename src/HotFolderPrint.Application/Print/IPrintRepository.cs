/*
 * Prints a print model or a list of image files with color settings, sets the multi-cut timeout,
 * and runs test prints with margins.
 */
using HotFolderPrint.Application.Printers.Settings;
using HotFolderPrint.Application.Settings;

namespace HotFolderPrint.Application.Print;

public interface IPrintRepository
{
    void Print(PrintModel printModel);
    Task Print(List<string> imageFiles, ColorSettings settings);
    void SetMultiCutTimeout(int multiCutTimeout);
    void TestPrint(PrintModel printModel, PrintSizeMargins printSizeMargins);
}
