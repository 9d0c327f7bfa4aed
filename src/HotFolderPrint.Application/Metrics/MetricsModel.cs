/*
 * One print metrics record: ids, timing, quantity, software and device details, and the print
 * size, media, source, printer, border and partial matte used. Every value is fixed at
 * construction except the failed sync try count, which only AddFailedSyncTry raises.
 * AddRecordCommandHandler creates records with that count at 1, and UploadRecordsCommandHandler
 * raises it by one after each failed upload before saving the record again.
 */
namespace HotFolderPrint.Application.Metrics;

public sealed class MetricsModel
{
    public Guid Id { get; private set; }

    public string PrintStatus { get; private set; }

    public DateTime InputTime { get; private set; }

    /// <summary>
    /// Taken from the local clock when the record is added, while InputTime comes from the print's
    /// creation time.
    /// </summary>
    public DateTime PrintTime { get; private set; }

    public bool Edited { get; private set; }

    public int OutputQuantity { get; private set; }

    public string SoftwareVersion { get; private set; }

    public string OSVersion { get; private set; }

    public string PrinterSerialNumber { get; private set; }

    public string PrintSize { get; private set; }

    public string PrinterMedia { get; private set; }

    public string InputSource { get; private set; }

    public string Printer { get; private set; }

    public string Border { get; private set; }

    public string PartialMatte { get; private set; }

    public int FailedSyncTries { get; private set; }

    public MetricsModel(Guid id, string printStatus, DateTime inputTime, DateTime printTime, bool edited, int outputQuantity, string softwareVersion,string osVersion,
        string printerSerialNumber, string printSize, string printerMedia, string inputSource, string printer, string border, string partialMatte, int failedSyncTries)
    {
        Id = id;
        PrintStatus = printStatus;
        InputTime = inputTime;
        PrintTime = printTime;
        Edited = edited;
        OutputQuantity = outputQuantity;
        SoftwareVersion = softwareVersion;
        OSVersion = osVersion;
        PrinterSerialNumber = printerSerialNumber;
        PrintSize = printSize;
        PrinterMedia = printerMedia;
        InputSource = inputSource;
        Printer = printer;
        Border = border;
        PartialMatte = partialMatte;
        FailedSyncTries = failedSyncTries;
    }

    public void AddFailedSyncTry()
    {
        FailedSyncTries += 1;
    }
}
