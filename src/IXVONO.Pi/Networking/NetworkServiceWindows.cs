/*
 * Implements the same network interface on Windows. Scanning, connecting and disconnecting go
 * through one SimpleWifi Wifi object made in the constructor, and addresses come from
 * System.Net.NetworkInformation. Initialize and SetHotspot only check or echo their inputs and
 * create no hotspot or adapter state. Library exceptions are logged and returned as Failed or an
 * empty value.
 */
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace IXVONO.Pi.Networking
{
    /// <summary>
    /// Class for managing the hotspot.
    /// </summary>
    public class NetworkServiceWindows : INetworkService
    {
        private readonly ILogger<INetworkService> _logger;
        /// <summary>
        /// One Wifi client, created with the service and shared by every call.
        /// </summary>
        private readonly SimpleWifi.Wifi _wifi;

        public NetworkServiceWindows(ILogger<INetworkService> logger)
        {
            _logger = logger;
            _wifi = new SimpleWifi.Wifi();
        }

        /// <summary>
        /// Initialize
        /// </summary>
        /// <param name="internalWifiPrefix">internalWifiPrefix</param>
        /// <param name="useInternalWifi">useInternalWifi</param>
        /// <returns></returns>
        public bool Initialize(string internalWifiPrefix, bool useInternalWifi)
        {
            // No adapter detection is done; the requested flag is returned unchanged.
            return useInternalWifi;
        }

        /// <summary>
        /// Checks the hotspot settings; no hotspot is created.
        /// </summary>
        /// <param name="ssid">Hotspot name</param>
        /// <param name="password">Hotspot security key</param>
        /// <param name="overwrite">True to overwrite hotspot with the same ssid, otherwise false</param>
        /// <param name="useDevice">Use nmcli device interface</param>
        /// <param name="ipAddress">IP address for the hotspot</param>
        /// <param name="channel">Channel</param>
        /// <param name="version">Version</param>
        /// <param name="protocol">protocol</param>
        /// <returns>NetworkStatus</returns>
        public NetworkStatus SetHotspot(string ssid, string password, bool overwrite, bool useDevice, string ipAddress, int channel = 1, string version = null, string protocol = "rsn")
        {
            // Checks input the same way the Linux version does, then reports Success without
            // creating anything.
            if (string.IsNullOrEmpty(ssid) || string.IsNullOrEmpty(password))
            {
                return NetworkStatus.Failed;
            }

            return NetworkStatus.Success;
        }

        /// <summary>
        /// Gets all the wifi SSIDs availability.
        /// </summary>
        /// <param name="hotspotSsid">Hotspot SSID</param>
        /// <returns>key = SSID, value = signal</returns>
        public Dictionary<string, string> GetWifiList(string hotspotSsid)
        {
            Dictionary<string, string> result = new Dictionary<string, string>();

            try
            {
                var accessPoints = _wifi.GetAccessPoints();
                foreach (SimpleWifi.AccessPoint ap in accessPoints)
                {
                    // Skips empty names, a single space, repeats (the first is kept) and the
                    // hotspot's own SSID. The value is the signal strength number written as a
                    // string.
                    if (!string.IsNullOrEmpty(ap.Name) &&
                        !result.ContainsKey(ap.Name) &&
                        ap.Name != " " &&
                        ap.Name != hotspotSsid)
                    {
                        result.Add(ap.Name, ap.SignalStrength.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.LogError($"NetworkServiceWindows::GetWifiList() Exception {ex}");
            }

            return result;
        }

        /// <summary>
        /// Connected to the given access point based on the name of it.
        /// </summary>
        /// <param name="ssid">Wifi SSID</param>
        /// <param name="password">Wifi password</param>        
        /// <returns>NetworkStatus</returns>
        public NetworkStatus ConnectWifi(string ssid, string password)
        {
            try
            {
                // Takes the first access point whose name equals the SSID exactly. A null list
                // also ends in the not-found path.
                var accessPoint = _wifi.GetAccessPoints()?.FirstOrDefault(x => x.Name == ssid);
                if (accessPoint == null)
                {
                    _logger.LogError($"NetworkServiceWindows::ConnectWifi({ssid}, ***) Unable to find the access point.");
                    return NetworkStatus.Failed;
                }

                // An already connected access point returns Success without sending a new request.
                if (accessPoint.IsConnected)
                {
                    return NetworkStatus.Success;
                }

                SimpleWifi.AuthRequest request = new SimpleWifi.AuthRequest(accessPoint);
                // The password is set only when one is given, so open networks get a request
                // without one.
                if (!string.IsNullOrEmpty(password))
                {
                    request.Password = password;
                }

                var success = accessPoint.Connect(request, true);
                if (success)
                {
                    _logger.LogInformation($"NetworkServiceWindows::ConnectWifi({ssid}, ***) The wifi is connected successfully.");
                    return NetworkStatus.Success;
                }

                _logger.LogError($"NetworkServiceWindows::ConnectWifi({ssid}, ***) Unable to connect to wifi.");
            }
            catch (Exception ex)
            {
                _logger.LogInformation($"NetworkServiceWindows::ConnectWifi({ssid}, ***) Exception {ex}");
            }

            return NetworkStatus.Failed;
        }

        /// <summary>
        /// Disconnect wifi.
        /// </summary>
        /// <param name="ssid">SSID</param>
        /// <returns>NetworkStatus</returns>
        public NetworkStatus DisconnectWifi(string ssid)
        {
            try
            {
                // Deletes the stored profile of the matching access point. It returns Success even
                // when no access point has that name.
                var accessPoint = _wifi.GetAccessPoints()?.FirstOrDefault(x => x.Name == ssid);
                accessPoint?.DeleteProfile();

                return NetworkStatus.Success;
            }
            catch (Exception ex)
            {
                _logger.LogInformation($"NetworkServiceWindows::DisconnectWifi({ssid}) Exception {ex}");
            }

            return NetworkStatus.Failed;
        }

        /// <summary>
        /// Get connected wifi.
        /// </summary>
        /// <returns></returns>
        public string GetConnectedWifi()
        {
            try
            {
                // The first access point flagged as connected supplies the name, or empty when
                // none is.
                var accessPoint = _wifi.GetAccessPoints()?.FirstOrDefault(x => x.IsConnected);
                if (accessPoint != null)
                {
                    return accessPoint.Name;
                }
            }
            catch (Exception ex)
            {
                _logger.LogInformation($"NetworkServiceWindows::GetConnectedWifi() Exception {ex}");
            }

            return string.Empty;
        }

        /// <summary>
        /// Get wifi IP address.
        /// </summary>
        /// <returns>IP address</returns>
        public string GetWifiIpAddress()
        {
            return GetIpAddress(NetworkInterfaceType.Wireless80211);
        }

        /// <summary>
        /// Get ethernet IP address.
        /// </summary>
        /// <returns>IP address</returns>
        public string GetEthernetIpAddress()
        {
            return GetIpAddress(NetworkInterfaceType.Ethernet);
        }

        /// <summary>
        /// Get the router IP address.
        /// </summary>
        /// <returns>IP address</returns>
        public string GetWifiGateway()
        {
            // Returns the first IPv4 gateway found on any wireless interface that is up.
            var gateway = NetworkInterface.GetAllNetworkInterfaces()
                            .Where(e => e.OperationalStatus == OperationalStatus.Up && e.NetworkInterfaceType == NetworkInterfaceType.Wireless80211)
                            .SelectMany(e => e.GetIPProperties().GatewayAddresses)
                            .FirstOrDefault(g => g.Address.AddressFamily == AddressFamily.InterNetwork);
            if (gateway != null)
            {
                return gateway.Address.ToString();
            }

            return string.Empty;
        }

        /// <summary>
        /// Get wifi MAC address.
        /// </summary>
        /// <returns>MAC address</returns>
        public string GetMacAddress()
        {
            // Uses the first wireless interface that is up.
            var networkInterface = NetworkInterface.GetAllNetworkInterfaces().FirstOrDefault(q => q.OperationalStatus == OperationalStatus.Up && q.NetworkInterfaceType == NetworkInterfaceType.Wireless80211);
            if (networkInterface != null)
            {
                // BitConverter writes uppercase hex pairs joined by hyphens, so bytes 0x0A, 0x1B
                // give "0A-1B", not the colon form the Linux version returns.
                return BitConverter.ToString(networkInterface.GetPhysicalAddress().GetAddressBytes());
            }

            return string.Empty;
        }

        /// <summary>
        /// Unused.
        /// </summary>
        public void DeleteWirelessConnections()
        {
        }

        private string GetIpAddress(NetworkInterfaceType networkInterfaceType)
        {
            // IPv4 addresses that the local host name resolves to. The call blocks on .Result.
            var ipAddresses = Dns.GetHostEntryAsync(Dns.GetHostName()).Result.AddressList.Where(x => x.AddressFamily == AddressFamily.InterNetwork);
            var networkInterfaces = NetworkInterface.GetAllNetworkInterfaces().Where(x => x.NetworkInterfaceType == networkInterfaceType);
            foreach (var item in networkInterfaces)
            {
                foreach (var ip in item.GetIPProperties().UnicastAddresses)
                {
                    // An address counts only if it is IPv4, bound to an interface of the requested
                    // type, and also among the host-name addresses. The first such address is
                    // returned, or empty if there is none.
                    if (ip.Address.AddressFamily == AddressFamily.InterNetwork &&
                        ipAddresses.Any(x => x.ToString() == ip.Address.ToString()))
                    {
                        return ip.Address.ToString();
                    }
                }
            }

            return string.Empty;
        }
    }
}
