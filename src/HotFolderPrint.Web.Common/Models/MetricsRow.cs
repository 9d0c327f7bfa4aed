/*
 * Mutable flat row of print metrics: status, input and print times, edit flag, output quantity,
 * software and OS versions, printer details and border options.
 */
using System;

namespace HotFolderPrint.Web.Common.Models;

public sealed class MetricsRow
{
    public string PrintStatus { get; set; }

    public DateTime InputTime { get; set; }

    /// <summary>
    /// PrintTime is nullable, unlike InputTime, so a row can lack a print time.
    /// </summary>
    public DateTime? PrintTime { get; set; }

    public bool Edited { get; set; }

    public int OutputQuantity { get; set; }

    public string SoftwareVersion { get; set; }

    public string OSVersion { get; set; }

    public string PrinterSerialNumber { get; set; }

    public string PrintSize { get; set; }

    public string PrinterMedia { get; set; }

    public string InputSource { get; set; }

    public string Printer { get; set; }

    public string Border { get; set; }

    public string PartialMatte { get; set; }
}
