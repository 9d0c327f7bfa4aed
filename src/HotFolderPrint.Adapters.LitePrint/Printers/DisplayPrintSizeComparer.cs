using HotFolderPrint.Application.Print;
using LitePrint;

namespace HotFolderPrint.Adapters.LitePrint.Printers;

/// <summary>
/// A comparer to order the print size in descending order.
/// </summary>
public class DisplayPrintSizeComparer : IComparer<DisplayPrintSize>
{
    /// <summary>
    /// Compares of print size.
    /// </summary>
    /// <param name="x">PrintSize x.</param>
    /// <param name="y">PrintSize y.</param>
    /// <returns></returns>
    public int Compare(DisplayPrintSize? x, DisplayPrintSize? y)
    {
        if (x == null || y == null)
        {
            return 0;
        }

        // A size that fails to parse is left at the enum's zero value and sorts together with that
        // member.
        Enum.TryParse(x.PrintSize, out PrintSize printSizeX);
        Enum.TryParse(y.PrintSize, out PrintSize printSizeY);

        var comparison = printSizeX.CompareTo(printSizeY);

        if (comparison == 0)
        {
            // Equal sizes are ordered by printer name, using culture-sensitive string comparison.
            return x.PrinterName.CompareTo(y.PrinterName);
        }

        return comparison;
    }
}
