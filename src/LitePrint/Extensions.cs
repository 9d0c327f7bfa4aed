/*
 * Static helpers for the printing code: string extensions that classify print-size names and read
 * version strings, mappings from paper-type codes, printer and media types and printer statuses to
 * labels or coarser statuses, and a method that runs a shell command through bash and returns its
 * text output. The methods are independent and share no state.
 */
using System;
using System.Diagnostics;
using System.Globalization;

namespace LitePrint
{
  /// <summary>
  /// miscellaneous
  /// </summary>
  public static class Extensions
  {
    /// <summary>
    /// parse the version and get the major version only
    /// </summary>
    public static int GetMajorVersion(this string version)
    {
      // Any failure is caught and reported as -1, including a null version (Split throws) and a
      // non-numeric first part.
      try
      {
        // The en-US number format makes parsing independent of the current thread culture.
        IFormatProvider provider = new CultureInfo("en-US").NumberFormat;
        var versions = version.Split('.');
        // Only exactly two dot-separated parts are accepted: "5.2" yields 5, while "5" or "5.2.1"
        // yield -1.
        if (versions.Length != 2) return -1;
        return Convert.ToInt32(versions[0], provider);
      }
      catch
      {
        return -1;
      }
    }

    /// <summary>
    /// Maps a paper-type code to a size label by exact, case-sensitive match. CSP_4x6 and CSP_PC
    /// both give "4x6", and any other input, null included, gives "Unknown".
    /// </summary>
    public static string GetPaperSize(this string papertype)
    {
      switch (papertype)
      {
        case "CSP_Lx2":
          return "Lx2";
        case "CSP_4x6":
          return "4x6";
        case "CSP_4x8":
          return "4x8";
        case "CSP_4P5x6":
          return "4.5x6";
        case "CSP_4P5x8":
          return "4.5x8";
        case "CSP_L":
          return "3.5x5";
        case "CSP_2L":
          return "5x7";
        case "CSP_PC":
          return "4x6";
        case "CSP_A5":
          return "6x8";
        case "CSP_A5W":
          return "6x9";
        case "CSP_8X10":
          return "8x10";
        case "CSP_8X12":
          return "8x12";
        case "CSP_A4FORMAT":
          return "A4";
      }
      return "Unknown";
    }

    /// <summary>
    /// media type suffix for the given printer and media
    /// </summary>
    public static string GetMediaType(PrinterTypes printerTypes, MediaTypes mediaTypes)
    {
      // For these four printer types the suffix is empty whatever the media.
      if (printerTypes == PrinterTypes.DS40 || printerTypes == PrinterTypes.DS80 || printerTypes == PrinterTypes.RX || printerTypes == PrinterTypes.DS620)
      {
        return "";
      }

      switch (mediaTypes)
      {
        case MediaTypes.SD:
          return "SD";
        case MediaTypes.PD:
          return "PD";
        case MediaTypes.PP:
          return "PP";
        // Metallic and Silverpearl share the "LX" suffix, and unlisted media fall to the empty
        // default.
        case MediaTypes.Metallic:
        case MediaTypes.Silverpearl:
          return "LX";
        default:
          return "";
      }
    }

    /// <summary>
    /// Produces display text for a status. Any value without a case reads "System Error", the same
    /// as STATUS_SYSTEMERR.
    /// </summary>
    public static string GetStatusString(PrinterStatus printerStatus)
    {
      switch (printerStatus)
      {
        case PrinterStatus.STATUS_UNKNOWN:
          return "Unknown";
        case PrinterStatus.STATUS_OK:
          return "Ready";
        case PrinterStatus.STATUS_NOBUFFER:
          return "No Buffer";
        case PrinterStatus.STATUS_NOSTATUS:
          return "No Status";
        case PrinterStatus.STATUS_PAPEROUT:
          return "Paper Out";
        case PrinterStatus.STATUS_RIBBONOUT:
          return "Ribbon Out";
        case PrinterStatus.STATUS_COVEROPEN:
          return "Cover Open";
        case PrinterStatus.STATUS_RIBBONERR:
          return "Ribbon Error";
        case PrinterStatus.STATUS_PAPERERR:
          return "Paper Error";
        case PrinterStatus.STATUS_PAPERJAM:
          return "Paper Jam";
        case PrinterStatus.STATUS_SCRAPBOXERR:
          return "Scrapbox Error";
        case PrinterStatus.STATUS_MOTCOOLING:
          return "Motor Cooling";
        case PrinterStatus.STATUS_DATAERR:
          return "Data Error";
        case PrinterStatus.STATUS_SYSTEMERR:
          return "System Error";
        case PrinterStatus.STATUS_HARDWAREERR:
          return "Hardware Error";
        case PrinterStatus.STATUS_NOT_INITIALIZED:
          return "Not Initialized";
        case PrinterStatus.STATUS_OFFLINE:
          return "Offline";
        case PrinterStatus.STATUS_PRINTING:
          return "Printing";
        case PrinterStatus.STATUS_INVALID_MEDIATYPE:
          return "Invalid Media Type";
        case PrinterStatus.STATUS_PANORAMIC_RIBBONOUT:
          return "Panoramic Ribbon Out";
      }

      return "System Error";
    }

    /// <summary>
    /// convert detailed errors to printerstatus
    /// </summary>
    public static PrinterStatus GetPrinterStatusShort(PrinterStatus printerStatus)
    {
      // Twelve statuses pass through unchanged. Every other value, such as STATUS_UNKNOWN,
      // STATUS_MOTCOOLING or STATUS_NOT_INITIALIZED, collapses to STATUS_SYSTEMERR.
      switch (printerStatus)
      {
        case PrinterStatus.STATUS_OK:
        case PrinterStatus.STATUS_PAPEROUT:
        case PrinterStatus.STATUS_RIBBONOUT:
        case PrinterStatus.STATUS_COVEROPEN:
        case PrinterStatus.STATUS_RIBBONERR:
        case PrinterStatus.STATUS_PAPERERR:
        case PrinterStatus.STATUS_PAPERJAM:
        case PrinterStatus.STATUS_SCRAPBOXERR:
        case PrinterStatus.STATUS_OFFLINE:
        case PrinterStatus.STATUS_PRINTING:
        case PrinterStatus.STATUS_INVALID_MEDIATYPE:
        case PrinterStatus.STATUS_PANORAMIC_RIBBONOUT:
          return printerStatus;
      }
      return PrinterStatus.STATUS_SYSTEMERR;
    }

    /// <summary>
    /// Returns 0 for the five statuses listed and 1 for all others. STATUS_MOTCOOLING counts as 0
    /// here, although GetPrinterStatusShort turns it into STATUS_SYSTEMERR.
    /// </summary>
    public static int GetSeverity(PrinterStatus printerStatus)
    {
      switch (printerStatus)
      {
        case PrinterStatus.STATUS_OK:
        case PrinterStatus.STATUS_NOBUFFER:
        case PrinterStatus.STATUS_NOSTATUS:
        case PrinterStatus.STATUS_PRINTING:
        case PrinterStatus.STATUS_MOTCOOLING:
          return 0;
        default:
          return 1;
      }
    }

    public static bool IsDuplex(this string printSize)
    {
      PrintSize size;
      // Parsing ignores case, so "S5X7_DUPLEX" matches. If parsing fails, size keeps the enum's
      // zero value and the switch decides on that value.
      Enum.TryParse(printSize, true, out size);
      // Besides the six *_Duplex sizes, this also counts trifold, photobook, calendar and postcard
      // sizes, so it covers every size IsPhotoDuplex accepts.
      switch (size)
      {
        case PrintSize.s4x8_Duplex:
        case PrintSize.s5x7_Duplex:
        case PrintSize.s6x8_Duplex:
        case PrintSize.s8x10_Duplex:
        case PrintSize.s8x10P5_Duplex:
        case PrintSize.s8x12_Duplex:
        case PrintSize.s8x10_Trifold_Simplex:
        case PrintSize.s8x10_Trifold_Duplex:
        case PrintSize.s8x12_Trifold_Simplex:
        case PrintSize.s8x12_Trifold_Duplex:
        case PrintSize.s8x10P5_Photobook:
        case PrintSize.s8x10P5_Calendar:
        case PrintSize.postcard4x6:
        case PrintSize.postcard5x7:
          return true;
      }

      return false;
    }

    public static bool IsPhotoDuplex(this string printSize)
    {
      PrintSize size;
      Enum.TryParse(printSize, true, out size);
      // Only the six plain *_Duplex sizes qualify.
      switch (size)
      {
        case PrintSize.s4x8_Duplex:
        case PrintSize.s5x7_Duplex:
        case PrintSize.s6x8_Duplex:
        case PrintSize.s8x10_Duplex:
        case PrintSize.s8x10P5_Duplex:
        case PrintSize.s8x12_Duplex:
          return true;
      }

      return false;
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="printSize"></param>
    /// <returns></returns>
    public static bool IsPanoramic(this string printSize)
    {
      PrintSize size;
      Enum.TryParse(printSize, true, out size);
      // These six sizes are the ones for which GetPanoramicPanels returns a nonzero count.
      switch (size)
      {
        case PrintSize.s6x14:
        case PrintSize.s6x20:
        case PrintSize.s8x18:
        case PrintSize.s8x22:
        case PrintSize.s8x26:
        case PrintSize.s8x32:
          return true;
      }

      return false;
    }

    public static int GetPanoramicPanels(this string printSize)
    {
      PrintSize size;
      Enum.TryParse(printSize, true, out size);
      // s6x14, s8x18 and s8x22 give 2 panels, s6x20, s8x26 and s8x32 give 3, and any other size
      // gives 0.
      switch (size)
      {
        case PrintSize.s8x18:
        case PrintSize.s8x22:
        case PrintSize.s6x14:
          return 2;
        case PrintSize.s8x26:
        case PrintSize.s8x32:
        case PrintSize.s6x20:
          return 3;
      }
      return 0;
    }

    /// <summary>
    /// Runs the command through /bin/bash -c and returns its text output, or null when it printed
    /// nothing.
    /// </summary>
    public static string ExecuteCommand(string command)
    {
      string resp = null;
      string errorOutput = null;

      string standardOutput = null;

      // Each double quote is doubled before the command is wrapped in double quotes as the -c
      // argument.
      command = command.Replace("\"", "\"\"");

      using var process = new Process()
      {
        StartInfo = new ProcessStartInfo
        {
          Arguments = "-c \"" + command + "\"",
          UseShellExecute = false,
          RedirectStandardOutput = true
        }
      };
      // Standard error arrives line by line through this event, and the lines are appended with no
      // separator.
      process.ErrorDataReceived += new DataReceivedEventHandler((object sender, DataReceivedEventArgs e) =>
          {
            errorOutput += e.Data;
          });

      process.StartInfo.FileName = "/bin/bash";
      process.StartInfo.RedirectStandardError = true;
      process.Start();
      process.BeginErrorReadLine();
      // Stdout is read to its end before WaitForExit while stderr is read asynchronously, so
      // neither pipe can fill up and stall the child process.
      standardOutput = process.StandardOutput.ReadToEnd();
      process.WaitForExit();

      if (!string.IsNullOrEmpty(standardOutput))
      {
        resp = standardOutput;
      }

      // If both streams produced text, stderr replaces stdout as the result.
      if (!string.IsNullOrEmpty(errorOutput))
      {
        resp = errorOutput;
      }

      return resp;
    }
  }
}
