using HotFolderPrint.Application.Printers;
using LitePrintSize = LitePrint.PrintSize;

namespace HotFolderPrint.Adapters.LitePrint.Printers;

/// <summary>
/// A comparer to order the print size in descending order.
/// </summary>
public class PrintSizeComparer : IComparer<PrintSize>
{
    /// <summary>
    /// Compares of print size.
    /// </summary>
    /// <param name="x">PrintSize x.</param>
    /// <param name="y">PrintSize y.</param>
    /// <returns></returns>
    public int Compare(PrintSize? x, PrintSize? y)
    {
        if (x == null || y == null)
        {
            return 0;
        }

        // A size that fails to parse is left at the enum's zero value and sorts together with that
        // member.
        Enum.TryParse(x.Size, out LitePrintSize printSizeX);
        Enum.TryParse(y.Size, out LitePrintSize printSizeY);

        // The order follows the enum's underlying numeric values.
        return printSizeX.CompareTo(printSizeY);
    }
}
