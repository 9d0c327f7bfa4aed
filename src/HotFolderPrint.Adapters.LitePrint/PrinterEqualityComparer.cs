/*
 * Equality comparers that decide whether printer snapshots changed between LitePrint reports. The
 * element comparers compare a fixed set of status, media and identity fields of LitePrint's
 * PrinterInfoModel and the application's Printer. The list comparers wrap an element comparer and
 * compare two lists position by position, so equal lists must also match in order.
 */
namespace HotFolderPrint.Adapters.LitePrint;

using HotFolderPrint.Application.Printers;
using global::LitePrint.Models;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

internal class PrinterInfoModelEqualityComparer : IEqualityComparer<PrinterInfoModel>
{
    /// <summary>
    /// Two nulls are equal and a single null is not. Otherwise every listed field must match, and
    /// any field outside the list is ignored.
    /// </summary>
    public bool Equals(PrinterInfoModel? left, PrinterInfoModel? right)
    {
        if (left == null && right == null)
            return true;

        if (left == null || right == null)
            return false;

        // Compare only the fields that actually change
        return left.DeviceId == right.DeviceId &&
               left.PrinterType == right.PrinterType &&
               left.Status == right.Status &&
               left.MediaRemaining == right.MediaRemaining &&
               left.MediaType == right.MediaType &&
               left.PaperType == right.PaperType &&
               left.LifeCounter == right.LifeCounter &&
               left.FirmwareVersion == right.FirmwareVersion &&
               left.SerialNumber == right.SerialNumber &&
               left.ColorDataVersion == right.ColorDataVersion &&
               left.IcmProfile == right.IcmProfile &&
               left.PrinterTypesValue == right.PrinterTypesValue &&
               left.PaperTypesValue == right.PaperTypesValue &&
               left.MediaTypesValue == right.MediaTypesValue;
    }

    public int GetHashCode([DisallowNull] PrinterInfoModel obj)
    {
        return obj.GetHashCode();
    }
}
/// <summary>
/// Order-sensitive: [A, B] and [B, A] are unequal even with the same printers, because item i is
/// compared only with item i.
/// </summary>
public class PrinterInfoModelListEqualityComparer : IEqualityComparer<List<PrinterInfoModel>>
{
    private readonly IEqualityComparer<PrinterInfoModel> _comparer;

    public PrinterInfoModelListEqualityComparer(IEqualityComparer<PrinterInfoModel> comparer)
    {
        _comparer = comparer;
    }

    public bool Equals(List<PrinterInfoModel>? left, List<PrinterInfoModel>? right)
    {
        if (left == null && right == null)
            return true;

        if (left == null || right == null)
            return false;

        // Different counts end the check before any element is compared.
        if (left.Count != right.Count)
            return false;

        for (int i = 0; i < left.Count; i++)
        {
            if (!_comparer.Equals(left[i], right[i]))
                return false;
        }

        return true;
    }

    /// <summary>
    /// XORs the items' own hash codes and skips nulls, so the result ignores order. An empty list
    /// gives 0, and identical items cancel, so [A, A] also gives 0.
    /// </summary>
    public int GetHashCode(List<PrinterInfoModel> list)
    {
        int hash = 0;
        foreach (var item in list)
        {
            if (item != null)
                hash ^= item.GetHashCode();
        }
        return hash;
    }
}
internal class PrinterEqualityComparer : IEqualityComparer<Printer>
{
    /// <summary>
    /// Two nulls are equal and a single null is not. Otherwise all ten listed Printer fields must
    /// match.
    /// </summary>
    public bool Equals(Printer? left, Printer? right)
    {
        if (left == null && right == null)
            return true;

        if (left == null || right == null)
            return false;

        // Compare only the fields that actually change
        return left.DeviceId == right.DeviceId &&
               left.PrinterType == right.PrinterType &&
               left.Status == right.Status &&
               left.PrinterModel == right.PrinterModel &&
               left.MediaRemaining == right.MediaRemaining &&
               left.MediaType == right.MediaType &&
               left.PaperType == right.PaperType &&
               left.LifeCounter == right.LifeCounter &&
               left.FirmwareVersion == right.FirmwareVersion &&
               left.SerialNumber == right.SerialNumber;
    }

    /// <summary>
    /// Hashes by SerialNumber alone. Equals also requires SerialNumber to match, so printers that
    /// compare equal always hash alike.
    /// </summary>
    public int GetHashCode([DisallowNull] Printer obj)
    {
        return obj.SerialNumber.GetHashCode();
    }
}
/// <summary>
/// Same position-by-position rule as the info list comparer, applied to the application's Printer
/// list.
/// </summary>
internal sealed class PrinterListEqualityComparer : IEqualityComparer<List<Printer>>
{
    private readonly IEqualityComparer<Printer> _comparer;

    public PrinterListEqualityComparer(IEqualityComparer<Printer> comparer)
    {
        _comparer = comparer;
    }

    public bool Equals(List<Printer>? left, List<Printer>? right)
    {
        if (left == null && right == null)
            return true;

        if (left == null || right == null)
            return false;

        if (left.Count != right.Count)
            return false;

        for (int i = 0; i < left.Count; i++)
        {
            if (!_comparer.Equals(left[i], right[i]))
                return false;
        }

        return true;
    }

    /// <summary>
    /// Order-independent XOR of the items' hash codes, with nulls skipped and 0 for an empty list.
    /// </summary>
    public int GetHashCode(List<Printer> list)
    {
        int hash = 0;
        foreach (var item in list)
        {
            if (item != null)
                hash ^= item.GetHashCode();
        }
        return hash;
    }
}
