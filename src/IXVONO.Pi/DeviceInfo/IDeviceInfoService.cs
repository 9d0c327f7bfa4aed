/*
 * Read-only device identity: serial number, model, OS version, id and name.
 */
namespace IXVONO.Pi.DeviceInfo
{
    public interface IDeviceInfoService
    {
        string SerialNumber { get; }

        string Model { get; }

        string OperatingSystemVersion { get; }

        string DeviceId { get; }

        string DeviceName { get; }
    }
}
