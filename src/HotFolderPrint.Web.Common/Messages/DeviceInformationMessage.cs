/*
 * Immutable message pairing node and device identifiers with the device's serial number, print
 * size, Overcoat and Icm values, all fixed by the constructor.
 */
using System;

namespace HotFolderPrint.Web.Common.Messages;

public sealed class DeviceInformationMessage
{
    public DeviceInformationMessage(Guid nodeId, Guid deviceId, string serialNumber, string printSize, int overcoat, string icm)
    {
        this.NodeId = nodeId;
        this.DeviceId = deviceId;
        this.SerialNumber = serialNumber;
        this.PrintSize = printSize;
        this.Overcoat = overcoat;
        this.Icm = icm;
    }

    public Guid NodeId { get; }

    public Guid DeviceId { get; }

    public string SerialNumber { get; }
    public string PrintSize { get; }
    /// <summary>
    /// Overcoat is a plain int here, unlike the nullable Device.Overcoat.
    /// </summary>
    public int Overcoat { get; }
    public string Icm { get; }
}
