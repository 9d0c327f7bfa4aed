/*
 * Describes a node by identifier, name, serial number, model, operating system, software version
 * and connection id. The constructor fills all seven, yet every property keeps a public setter, so
 * any of them can change after construction.
 */
namespace HotFolderPrint.Web.Common.Models;

public sealed class Node
{
    public Node(
        string identifier,
        string name,
        string serialNumber,
        string model,
        string operatingSystem,
        string softwareVersion,
        string connectionId)
    {
        this.Identifier = identifier;
        this.Name = name;
        this.SerialNumber = serialNumber;
        this.Model = model;
        this.OperatingSystem = operatingSystem;
        this.SoftwareVersion = softwareVersion;
        this.ConnectionId = connectionId;
    }

    public string Identifier { get; set; }

    public string Name { get; set; }

    public string SerialNumber { get; set; }

    public string Model { get; set; }

    public string OperatingSystem { get; set; }

    public string SoftwareVersion { get; set; }

    public string ConnectionId { get; set; }
}
