/*
 * Immutable snapshot of a printer device: identity, media, firmware, model details, counters,
 * status and severity, plus four nullable print settings. All sixteen values are passed
 * positionally to the constructor and exposed through get-only properties. Several adjacent int
 * parameters, such as mediaRemaining, lifeCounter and statusCode, compile silently if swapped, so
 * callers must match the parameter order exactly.
 */
namespace HotFolderPrint.Web.Common.Models;

public sealed class Device
{
    public Device(
        string identifier,
        string serialNumber,
        string media,
        string firmware,
        int modelNumber,
        string modelName,
        string modelType,
        int mediaRemaining,
        int lifeCounter,
        int statusCode,
        string status,
        int severity,
        string? paperType,
        string? printSize,
        int? overcoat,
        string? icm)
    {
        this.Identifier = identifier;
        this.SerialNumber = serialNumber;
        this.Media = media;
        this.Firmware = firmware;
        this.ModelNumber = modelNumber;
        this.ModelName = modelName;
        this.ModelType = modelType;
        this.MediaRemaining = mediaRemaining;
        this.LifeCounter = lifeCounter;
        this.StatusCode = statusCode;
        this.Status = status;
        this.Severity = severity;
        this.PaperType = paperType;
        this.PrintSize = printSize;
        this.Overcoat = overcoat;
        this.Icm = icm;
    }

    public string Identifier { get; }

    public string SerialNumber { get; }

    public string Media { get; }

    public string Firmware { get; }

    public int ModelNumber { get; }

    public string ModelName { get; }

    public string ModelType { get; }

    public int MediaRemaining { get; }

    public int LifeCounter { get; }

    public int StatusCode { get; }

    public string Status { get; }

    public int Severity { get; }
    /// <summary>
    /// PaperType, PrintSize, Overcoat and Icm may be null, unlike the non-nullable values before
    /// them; DeviceReadModel keeps Overcoat as a plain int, so a null needs mapping there.
    /// </summary>
    public string? PaperType { get; }
    public string? PrintSize { get; }
    public int? Overcoat { get; }
    public string? Icm { get; }
}
