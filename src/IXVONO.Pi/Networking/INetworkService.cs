/*
 * Network contract for listing Wi-Fi networks, joining and leaving them, running a hotspot, and
 * reading addresses.
 */
using System.Collections.Generic;

namespace IXVONO.Pi.Networking
{
    public interface INetworkService
    {
        bool Initialize(string internalWifiPrefix, bool useInternalWifi);

        /// <summary>
        /// Only ssid, password and overwrite are required. The rest default to channel 1, protocol
        /// "rsn", useDevice false, and a null address and version.
        /// </summary>
        NetworkStatus SetHotspot(string ssid, string password, bool overwrite, bool useDevice = false, string ipAddress = null, int channel = 1, string version = null, string protocol = "rsn");

        Dictionary<string, string> GetWifiList(string hotspotSsid);

        NetworkStatus ConnectWifi(string ssid, string password);

        NetworkStatus DisconnectWifi(string ssid);

        string GetConnectedWifi();

        string GetWifiIpAddress();

        string GetEthernetIpAddress();

        string GetWifiGateway();

        string GetMacAddress();

        void DeleteWirelessConnections();
    }

    /// <summary>
    /// Result of a Wi-Fi or hotspot call: Success or a specific outcome such as a wrong password or
    /// a duplicate SSID.
    /// </summary>
    public enum NetworkStatus
    {
        Success,
        InvalidPassword,
        DuplicateSsid,
        Unknown,
        Failed,
        PortalState
    }
}
