/*
 * Mutable device read model that nests model, instrumentation and status objects where Device
 * keeps those values flat.
 */
using System;

namespace HotFolderPrint.Web.Common.ReadModels;

public sealed class DeviceReadModel
{
    public Guid DeviceId { get; set; }

    public string Identifier { get; set; }

    public string SerialNumber { get; set; }

    public string Media { get; set; }

    public string Firmware { get; set; }
    public string? PaperType { get; set; }
    public string? PrintSize { get; set; }
    /// <summary>
    /// As a non-nullable int, Overcoat reads 0 when never set.
    /// </summary>
    public int Overcoat { get; set; }
    public string? Icm { get; set; }
    public ModelReadModel Model { get; set; }

    public InstrumentationReadModel Instrumentation { get; set; }

    public StatusReadModel Status { get; set; }
}
