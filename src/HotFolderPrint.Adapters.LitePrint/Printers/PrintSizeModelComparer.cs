using LitePrint;
using LitePrint.Models;

namespace HotFolderPrint.Adapters.LitePrint.Printers;

/// <summary>
/// A comparer to order the print size model in descending order.
/// </summary>
public class PrintSizeModelComparer : IComparer<PrintSizeModel>
{
    /// <summary>
    /// Compares of print size.
    /// </summary>
    /// <param name="x">PrintSize x.</param>
    /// <param name="y">PrintSize y.</param>
    /// <returns></returns>
    public int Compare(PrintSizeModel? x, PrintSizeModel? y)
    {
        if (x == null || y == null)
        {
            return 0;
        }

        // A size that fails to parse is left at the enum's zero value and sorts together with that
        // member.
        Enum.TryParse(x.PrintSize, out PrintSize printSizeX);
        Enum.TryParse(y.PrintSize, out PrintSize printSizeY);

        // The order follows the enum's underlying numeric values.
        return printSizeX.CompareTo(printSizeY);
    }
}
