/*
 * Controls Linux Wi-Fi by running bash commands through the process service. It reads interface
 * names from /sys/class/net, sorts wlan/wlx adapters into internal and external by their ethtool
 * output, and then uses nmcli to build an access-point profile, scan, connect and disconnect.
 * Initialize must run first, because it fills the adapter name fields that GetWifiAdapter returns.
 * The hotspot uses the adapter picked by _useInternalWifi, while the client methods (list,
 * connect, status, IP) pass its negation and so use the other radio. Two GetData overloads parse
 * nmcli terse output and column-aligned tables, and GetResult turns free text into a pass or fail.
 */
using IXVONO.Pi.Processing;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using System.Threading;

namespace IXVONO.Pi.Networking
{
    /// <summary>
    /// Class for managing the hotspot.
    /// </summary>
    public class NetworkServiceLinux : INetworkService
    {
        // Network manager connection name
        private readonly string HotspotNMConnectionName = "IXVONO-Hotspot";

        private readonly IProcessService _processService;
        private readonly ILogger<INetworkService> _logger;

        /// <summary>
        /// Name of the wlan/wlx adapter whose ethtool output contained the internal prefix. It
        /// stays null until Initialize finds one, and if several adapters match, the last one
        /// listed wins.
        /// </summary>
        private string _internalWifiName;
        /// <summary>
        /// Name of every other wlan/wlx adapter, with the last one listed winning. It is null when
        /// only the internal radio exists, and then the client-side methods return Failed or empty.
        /// </summary>
        private string _externalWifiName;
        /// <summary>
        /// Picks the hotspot radio. The client-side methods call GetWifiAdapter(!_useInternalWifi),
        /// so station and hotspot use different adapters whenever both exist.
        /// </summary>
        private bool _useInternalWifi;

        public NetworkServiceLinux(IProcessService processService, ILogger<INetworkService> logger)
        {
            _processService = processService;
            _logger = logger;
        }

        /// <summary>
        /// Initialize
        /// </summary>
        /// <param name="internalWifiPrefix">internalWifiPrefix</param>
        /// <param name="useInternalWifi">useInternalWifi</param>
        /// <returns></returns>
        public bool Initialize(string internalWifiPrefix, bool useInternalWifi)
        {
            _useInternalWifi = useInternalWifi;
            // Each output line is one interface name. Blank pieces from the split fail the
            // wlan/wlx filter and are ignored.
            var output = _processService.ProcessCommand("sudo ls /sys/class/net", "/bin/bash", true);

            string[] adapters = output.Split(Environment.NewLine.ToCharArray());
            foreach (string adapter in adapters)
            {
                if (adapter.Contains("wlan") || adapter.Contains("wlx"))
                {
                    // ethtool -i prints the adapter's driver details. The prefix may appear
                    // anywhere in that text for the adapter to count as internal.
                    output = _processService.ProcessCommand($"sudo ethtool -i {adapter}", "/bin/bash", true);
                    if (output.Contains(internalWifiPrefix))
                    {
                        _internalWifiName = adapter;
                    }
                    else
                    {
                        _externalWifiName = adapter;
                    }
                }
            }

            // An external hotspot was asked for but no external adapter exists, so the internal
            // one is used. The return value tells the caller which radio will serve the hotspot.
            if (!_useInternalWifi && string.IsNullOrEmpty(_externalWifiName))
            {
                _useInternalWifi = true;
            }

            return _useInternalWifi;
        }

        /// <summary>
        /// Creates a hotspot with the specified ssid.
        /// </summary>
        /// <param name="ssid">Hotspot name</param>
        /// <param name="password">Hotspot security key</param>
        /// <param name="overwrite">true to overwrite hotspot with the same ssid, otherwise false</param>
        /// <param name="useDevice">Use nmcli device interface</param>
        /// <param name="ipAddress">IP address for the hotspot</param>
        /// <param name="channel">Channel</param>
        /// <param name="version">Version</param>
        /// <param name="protocol">protocol</param>
        /// <returns>NetworkStatus</returns>
        public NetworkStatus SetHotspot(string ssid, string password, bool overwrite, bool useDevice, string ipAddress, int channel = 1, string version = null, string protocol = "rsn")
        {
            // An empty SSID or password fails before any command runs.
            if (string.IsNullOrEmpty(ssid) || string.IsNullOrEmpty(password))
            {
                return NetworkStatus.Failed;
            }

            // Keeps the unescaped SSID, because the scan output shows the raw name.
            string ssidName = ssid;
            if (!string.IsNullOrEmpty(ssid))
            {
                // Turns each ' into '\'' (close quote, escaped quote, reopen), so inside '...' the
                // value stays one bash word. For example, Bob's becomes Bob'\''s, which bash reads
                // back as Bob's.
                ssid = ssid.Replace("'", "'\\''");
            }

            if (!string.IsNullOrEmpty(password))
            {
                password = password.Replace("'", "'\\''");
            }

            if (!string.IsNullOrEmpty(protocol))
            {
                protocol = protocol.Replace("'", "'\\''");
            }
        
            // Get wifi adapter name
            string adapter = GetWifiAdapter(_useInternalWifi);
            if (string.IsNullOrEmpty(adapter))
            {
                return NetworkStatus.Failed;
            }

            // Scans on the hotspot adapter, and grep keeps only the ESSID:"name" lines.
            string output = _processService.ProcessCommand($"sudo iwlist {adapter} scan | grep ESSID", "/bin/bash", true);
            // The duplicate check runs only when overwrite is false. Including the quotes makes it
            // an exact match, so "Home" does not match ESSID:"Home2".
            if (!overwrite &&
                !string.IsNullOrEmpty(output) && output.Contains($"ESSID:\"{ssidName}\""))
            {
                _logger.LogInformation($"NetworkServiceLinux::SetHotspot() Found duplicate SSID {ssid}");
                return NetworkStatus.DuplicateSsid;
            }

            // Default IP address
            string ip = string.IsNullOrEmpty(ipAddress) ? "192.168.4.1" : ipAddress.Replace("'", "'\\''");

            // Device path: create the persistent profile once if it is missing, activate it with
            // nmcli device wifi hotspot, then apply the IPv4 settings.
            if (useDevice)
            {
                // Is the HotspotNMConnectionName already exists?
                bool found = false;
                // Terse NAME output has one connection name per line, compared after trimming so
                // that only an exact name counts.
                var outputs = _processService.ProcessCommand("nmcli -t -f NAME connection show", "/bin/bash", true).Split(Environment.NewLine.ToCharArray());
                foreach (var item in outputs)
                {
                    if (item.Trim() == HotspotNMConnectionName)
                    {
                        found = true;
                        break;
                    }
                }

                if (!found)
                {
                    // The new profile gets autoconnect no and AP mode, then its band, channel,
                    // WPA-PSK key management, protocol, CCMP ciphers and key.
                    output = _processService.ProcessCommand($"sudo nmcli connection add type wifi ifname {adapter} con-name '{HotspotNMConnectionName}' ssid '{ssid}' autoconnect no mode ap", "/bin/bash", true);
                    _processService.ProcessCommand($"sudo nmcli connection modify '{HotspotNMConnectionName}' 802-11-wireless.band bg 802-11-wireless.channel {channel} 802-11-wireless-security.key-mgmt wpa-psk 802-11-wireless-security.proto '{protocol}' 802-11-wireless-security.group ccmp 802-11-wireless-security.pairwise ccmp 802-11-wireless-security.psk '{password}'", "/bin/bash", true);

                    // Only the output of the add command is checked; the output of the modify
                    // command is discarded.
                    var succeeded = GetResult(output);
                    if (!succeeded)
                        return NetworkStatus.Unknown;
                }

                // Activates the hotspot. The invalid-password message is checked before the
                // generic GetResult test so the caller can get InvalidPassword.
                output = _processService.ProcessCommand($"sudo nmcli device wifi hotspot ifname {adapter} con-name '{HotspotNMConnectionName}' ssid '{ssid}' password '{password}' ", "/bin/bash", true);
                if (output.Contains("Error: Invalid 'password'"))
                    return NetworkStatus.InvalidPassword;
                if (!GetResult(output))
                    return NetworkStatus.Unknown;

                // Shared IPv4 with a /24 address is set while the connection is down and applied
                // by bringing it back up. The result of these three commands does not affect the
                // Success return.
                _processService.ProcessCommand($"nmcli connection down '{HotspotNMConnectionName}'", "/bin/bash", true);
                _processService.ProcessCommand($"nmcli connection modify '{HotspotNMConnectionName}' ipv4.method shared ipv4.addresses '{ip}/24'", "/bin/bash", true);
                _processService.ProcessCommand($"nmcli connection up '{HotspotNMConnectionName}'", "/bin/bash", true);
                
                return NetworkStatus.Success;
            }
            else
            {
                // Profile path: rebuild the hotspot profile from scratch each time, with
                // autoconnect yes.
                var result = NetworkStatus.Success;

                // Delete the old connections
                DeleteOldConnecions(true);

                // Wait to settle
                Thread.Sleep(5000);

                // At most two attempts are made. Each failed add or up deletes the hotspot
                // profiles, waits one second and counts one attempt. If both attempts fail, result
                // stays Unknown.
                int i = 0;
                while (i < 2)
                {
                    // Reset for each attempt, so a success on the second try is not masked by the
                    // first failure.
                    result = NetworkStatus.Success;

                    output = _processService.ProcessCommand($"sudo nmcli connection add type wifi ifname {adapter} mode ap con-name '{HotspotNMConnectionName}' autoconnect yes ssid '{ssid}'", "/bin/bash", true);
                    var succeeded = GetResult(output);
                    if (!succeeded)
                    {
                        result = NetworkStatus.Unknown;
                        DeleteOldConnecions(true);
                        Thread.Sleep(1000);
                        i++;
                        continue;
                    }

                    // "v2" uses nmcli's short wifi/wifi-sec property aliases, also sets a fixed
                    // cloned MAC address and disables IPv6. Any other version uses the full 802-11
                    // property names.
                    if (version == "v2")
                    {
                        _processService.ProcessCommand($"sudo nmcli connection modify '{HotspotNMConnectionName}' wifi.band bg", "/bin/bash", true);
                        _processService.ProcessCommand($"sudo nmcli connection modify '{HotspotNMConnectionName}' wifi.channel {channel}", "/bin/bash", true);
                        _processService.ProcessCommand($"sudo nmcli connection modify '{HotspotNMConnectionName}' wifi.cloned-mac-address 00:12:34:56:78:9a", "/bin/bash", true);
                        _processService.ProcessCommand($"sudo nmcli connection modify '{HotspotNMConnectionName}' wifi-sec.key-mgmt wpa-psk", "/bin/bash", true);
                        _processService.ProcessCommand($"sudo nmcli connection modify '{HotspotNMConnectionName}' wifi-sec.group ccmp", "/bin/bash", true);
                        _processService.ProcessCommand($"sudo nmcli connection modify '{HotspotNMConnectionName}' wifi-sec.pairwise ccmp", "/bin/bash", true);
                        _processService.ProcessCommand($"sudo nmcli connection modify '{HotspotNMConnectionName}' wifi-sec.psk '{password}'", "/bin/bash", true);
                        _processService.ProcessCommand($"sudo nmcli connection modify '{HotspotNMConnectionName}' ipv4.method shared ipv4.addresses '{ip}/24'", "/bin/bash", true);
                        _processService.ProcessCommand($"sudo nmcli connection modify '{HotspotNMConnectionName}' ipv6.method disabled", "/bin/bash", true);
                        // In v2 the protocol is only set when it is non-empty. The other branch
                        // clears it explicitly with '' instead.
                        if (!string.IsNullOrEmpty(protocol))
                        {
                            _processService.ProcessCommand($"sudo nmcli connection modify '{HotspotNMConnectionName}' wifi-sec.proto '{protocol}'", "/bin/bash", true);
                        }
                    }
                    else
                    {
                        _processService.ProcessCommand($"sudo nmcli connection modify '{HotspotNMConnectionName}' 802-11-wireless.band bg", "/bin/bash", true);
                        _processService.ProcessCommand($"sudo nmcli connection modify '{HotspotNMConnectionName}' 802-11-wireless.channel {channel}", "/bin/bash", true);
                        _processService.ProcessCommand($"sudo nmcli connection modify '{HotspotNMConnectionName}' 802-11-wireless-security.key-mgmt wpa-psk", "/bin/bash", true);
                        _processService.ProcessCommand($"sudo nmcli connection modify '{HotspotNMConnectionName}' 802-11-wireless-security.group ccmp", "/bin/bash", true);
                        _processService.ProcessCommand($"sudo nmcli connection modify '{HotspotNMConnectionName}' 802-11-wireless-security.pairwise ccmp", "/bin/bash", true);
                        _processService.ProcessCommand($"sudo nmcli connection modify '{HotspotNMConnectionName}' 802-11-wireless-security.psk '{password}'", "/bin/bash", true);
                        _processService.ProcessCommand($"sudo nmcli connection modify '{HotspotNMConnectionName}' ipv4.method shared ipv4.addresses '{ip}/24'", "/bin/bash", true);
                        if (!string.IsNullOrEmpty(protocol))
                        {
                            _processService.ProcessCommand($"sudo nmcli connection modify '{HotspotNMConnectionName}' 802-11-wireless-security.proto '{protocol}'", "/bin/bash", true);
                        }
                        else
                        {
                            _processService.ProcessCommand($"sudo nmcli connection modify '{HotspotNMConnectionName}' 802-11-wireless-security.proto ''", "/bin/bash", true);
                        }
                    }

                    // Activation is bound to the chosen adapter. Its output is the only check of
                    // whether the modify commands led to a working connection.
                    output = _processService.ProcessCommand($"sudo nmcli connection up '{HotspotNMConnectionName}' ifname {adapter}", "/bin/bash", true);
                    succeeded = GetResult(output);
                    if (!succeeded)
                    {
                        result = NetworkStatus.Unknown;
                        DeleteOldConnecions(true);
                        Thread.Sleep(1000);
                        i++;
                        continue;
                    }

                    // Reached only when both add and up passed GetResult.
                    break;
                }

                return result;
            }
        }

        /// <summary>
        /// Gets all the wifi SSIDs availability.
        /// </summary>
        /// <param name="hotspotSsid">Hotspot SSID</param>
        /// <returns>key = SSID, value = signal</returns>
        public Dictionary<string, string> GetWifiList(string hotspotSsid)
        {
            Dictionary<string, string> result = new Dictionary<string, string>();

            // Get wifi adapter name
            string adapter = GetWifiAdapter(!_useInternalWifi);
            // With no client adapter, an empty list is returned instead of an error.
            if (string.IsNullOrEmpty(adapter))
            {
                return result;
            }

            // Terse SSID:SIGNAL rows, rescanned on the client adapter. GetData splits and
            // unescapes each row, so "Cafe\:5G:72" becomes ["Cafe:5G", "72"].
            var outputs = GetData($"sudo nmcli -t -f \"SSID, SIGNAL\" device wifi list --rescan yes ifname {adapter}");
            foreach (var output in outputs)
            {
                //
                // If there is only 1 item in the list, then the ssid was not found or empty
                //
                if (output.Count >= 2 &&
                    !string.IsNullOrEmpty(output[0]))
                {
                    // Exclude SSID
                    if (!string.IsNullOrEmpty(hotspotSsid) &&
                         output[0] == hotspotSsid)
                    {
                        // Hides the device's own hotspot from the list.
                        continue;
                    }

                    // When one SSID appears for several access points, only the first row's signal
                    // is kept.
                    if (!result.ContainsKey(output[0]))
                    {
                        result.Add(output[0], output[1]);
                    }
                }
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
            if (string.IsNullOrEmpty(ssid))
            {
                return NetworkStatus.Failed;
            }

            // Get wifi adapter name
            string adapter = GetWifiAdapter(!_useInternalWifi);
            if (string.IsNullOrEmpty(adapter))
            {
                return NetworkStatus.Failed;
            }

            // Same quote escaping as SetHotspot, applied before the values go into single-quoted
            // nmcli arguments.
            if (!string.IsNullOrEmpty(ssid))
            {
                ssid = ssid.Replace("'", "'\\''");
            }

            if (!string.IsNullOrEmpty(password))
            {
                password = password.Replace("'", "'\\''");
            }

            string output;
            // An open network is joined with no password argument.
            if (string.IsNullOrEmpty(password))
            {
                output = _processService.ProcessCommand($"sudo nmcli device wifi connect '{ssid}' ifname {adapter}", "/bin/bash", true);
            }
            else
            {
                output = _processService.ProcessCommand($"sudo nmcli device wifi connect '{ssid}' password '{password}' ifname {adapter}", "/bin/bash", true);
            }

            // nmcli names the new connection profile after the SSID, which is why the escaped SSID
            // is then used as the connection name for autoconnect.
            if (GetResult(output))
            {
                // Make sure autoconnect is on and able to connect
                _processService.ProcessCommand($"sudo nmcli connection modify '{ssid}' autoconnect yes", "/bin/bash", true);
                return NetworkStatus.Success;
            }

            // On failure, removes wireless profiles with an empty DEVICE field, which are the
            // inactive ones, including any profile the failed connect left behind.
            DeleteOldConnecions(false);
            return NetworkStatus.Unknown;
        }

        /// <summary>
        /// Disconnect wifi.
        /// </summary>
        /// <param name="ssid">SSID</param>
        /// <returns>NetworkStatus</returns>
        public NetworkStatus DisconnectWifi(string ssid)
        {
            // Acts on whatever connection GetConnectedWifi reports for the client adapter.
            string name = GetConnectedWifi();
            if (!string.IsNullOrEmpty(name))
            {
                name = name.Replace("'", "'\\''");

                // Autoconnect is turned off before the down and delete steps. Only the output of
                // the down command decides the result.
                _processService.ProcessCommand($"sudo nmcli connection modify '{name}' autoconnect no", "/bin/bash", true);
                var output = _processService.ProcessCommand($"sudo nmcli connection down '{name}'", "/bin/bash", true);
                _processService.ProcessCommand($"sudo nmcli connection delete '{name}'", "/bin/bash", true);

                if (GetResult(output))
                {
                    return NetworkStatus.Success;
                }
            }

            return NetworkStatus.Unknown;
        }

        /// <summary>
        /// Get connected wifi.
        /// </summary>
        /// <returns></returns>
        public string GetConnectedWifi()
        {
            // Get wifi adapter name
            string adapter = GetWifiAdapter(!_useInternalWifi);
            if (string.IsNullOrEmpty(adapter))
            {
                return string.Empty;
            }

            // Terse DEVICE:CONNECTION rows. For example, "wlan1:Home" returns "Home" when the
            // client adapter is wlan1.
            var outputs = GetData("sudo nmcli -t -f \"DEVICE, CONNECTION\" device status");
            foreach (var output in outputs)
            {
                // Find the name
                if (output.Count >= 2 &&
                    output[0] == adapter)
                {
                    return output[1];
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Get wifi IP address.
        /// </summary>
        /// <returns>IP address</returns>
        public string GetWifiIpAddress()
        {
            // Uses the client adapter and returns empty when there is none.
            return GetIpAddress(GetWifiAdapter(!_useInternalWifi));
        }

        /// <summary>
        /// Get ethernet IP address.
        /// </summary>
        /// <returns>IP address</returns>
        public string GetEthernetIpAddress()
        {
            // Ethernet is always looked up as eth0.
            return GetIpAddress("eth0");
        }

        /// <summary>
        /// Get the router IP address.
        /// </summary>
        /// <returns>IP address</returns>
        public string GetWifiGateway()
        {
            // Headers are listed in the same left-to-right order as route's table, because GetData
            // cuts each column from one header's offset to the next.
            var headers = new List<string> { "Destination", "Gateway", "Genmask", "Flags", "Metric", "Ref", "Use", "Iface" };
            var outputs = GetData("sudo route", headers);
            // Null means the command printed nothing, the header line was not found, or parsing
            // threw an exception.
            if (outputs != null)
            {
                foreach (var output in outputs)
                {
                    // Takes the first row whose destination is default and whose gateway is a real
                    // address, not 0.0.0.0.
                    if (output[headers[0]].Contains("default") &&
                        !output[headers[1]].Contains("0.0.0.0"))
                    {
                        return output[headers[1]];
                    }
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Get wifi MAC address.
        /// </summary>
        /// <returns>MAC address</returns>
        public string GetMacAddress()
        {
            // Reads the MAC of the hotspot adapter, not the client adapter.
            var adapter = GetWifiAdapter(_useInternalWifi);
            if (string.IsNullOrEmpty(adapter))
            {
                return null;
            }

            // grep -o prints every MAC-shaped token of six hex pairs joined by colons. The doubled
            // braces are C# interpolation escapes for literal braces.
            var output = _processService.ProcessCommand($"ifconfig {adapter} | grep -o -E '([[:xdigit:]]{{1,2}}:){{5}}[[:xdigit:]]{{1,2}}'", "/bin/bash", true);
            if (!string.IsNullOrEmpty(output))
            {
                return output.Replace(Environment.NewLine, "");
            }

            return null;
        }

        /// <summary>
        /// Deletes every connection whose type contains "wireless".
        /// Network manager does not provide an exact method to delete all the wireless connections. 
        /// Network manager provides connection types using nmcli connection show: 802-3-ethernet, 802-11-wireless, wifi etc.
        /// The wifi name can be configured to any name!
        /// </summary>
        public void DeleteWirelessConnections()
        {
            // Terse rows use nmcli's default NAME:UUID:TYPE:DEVICE fields. A TYPE such as
            // 802-11-wireless matches, and the profile is deleted by its UUID in field 1.
            var outputs = GetData("sudo nmcli -t connection");
            foreach (var output in outputs)
            {
                if (output.Count >= 4 &&
                    output[2].Contains("wireless"))
                {
                    _processService.ProcessCommand($"sudo nmcli connection delete '{output[1].Replace("'", "'\\''")}'", "/bin/bash", true);
                }
            }
        }

        /// <summary>
        /// Returns the stored internal or external name. The result equals that stored name whether
        /// or not the interface is in the current listing, and is null when Initialize found none.
        /// </summary>
        private string GetWifiAdapter(bool internalWifi)
        {
            var output = _processService.ProcessCommand("sudo ls /sys/class/net", "/bin/bash", true);
            string[] adapters = output.Split(Environment.NewLine.ToCharArray());
            foreach (string adapter in adapters)
            {
                if (internalWifi && adapter == _internalWifiName)
                {
                    return adapter;
                }

                if (!internalWifi && adapter == _externalWifiName)
                {
                    return adapter;
                }
            }

            return internalWifi ? _internalWifiName : _externalWifiName;
        }

        private string GetIpAddress(string adapter)
        {
            if (string.IsNullOrEmpty(adapter))
            {
                return string.Empty;
            }

            var output = _processService.ProcessCommand($"/usr/sbin/ip a s {adapter} | egrep -o 'inet [0-9]{{1,3}}\\.[0-9]{{1,3}}\\.[0-9]{{1,3}}\\.[0-9]{{1,3}}' | cut -d' ' -f2", "/bin/bash", true);
            if (!string.IsNullOrEmpty(output))
            {
                return output.Replace(Environment.NewLine, "");
            }

            return string.Empty;
        }

        /// <summary>
        /// With hotspot true, deletes wireless profiles whose NAME contains the hotspot connection
        /// name. With false, deletes wireless profiles with an empty DEVICE field, meaning those
        /// not active on any device.
        /// </summary>
        private void DeleteOldConnecions(bool hotspot)
        {
            var outputs = GetData("sudo nmcli -t connection");
            foreach (var output in outputs)
            {
                if (output.Count >= 4 && 
                    output[2].Contains("wireless") &&
                    ((hotspot && output[0].Contains(HotspotNMConnectionName)) ||
                    (!hotspot && string.IsNullOrEmpty(output[3]))))
                {
                    _processService.ProcessCommand($"sudo nmcli connection delete '{output[1].Replace("'", "'\\''")}'", "/bin/bash", true);
                }
            }
        }

        // Received a list of lines per output command
        private List<Dictionary<string, string>> GetData(string command, List<string> headers)
        {
            try
            {
                // Returns null when there are no headers, no output, no header line, a missing
                // header, or an exception.
                if (headers == null || !headers.Any())
                {
                    return null;
                }

                var output = _processService.ProcessCommand(command, "/bin/bash", true);
                if (string.IsNullOrEmpty(output))
                {
                    return null;
                }

                var ret = new List<Dictionary<string, string>>();

                // Character offset of each header within the header line, used as the start of
                // each column.
                var indexes = new List<int>();

                // Counts lines up to and including the header line, so the data loop starts just
                // after it. If no header line is found, indexes stays empty and the count check
                // below rejects it.
                int headerIndex = 0;
                var items = output.Split(Environment.NewLine.ToCharArray());
                foreach (var item in items)
                {
                    headerIndex++;

                    var value = item.Trim();
                    if (value.StartsWith(headers.First()))
                    {
                        // Find the index of each header
                        foreach (var header in headers)
                        {
                            // IndexOf finds the first occurrence, so header names must appear in
                            // list order for the substring lengths below to be positive.
                            var index = value.IndexOf(header);
                            if (index != -1)
                            {
                                indexes.Add(index);
                            }
                        }
                        break;
                    }
                }

                if (indexes.Count != headers.Count)
                {
                    _logger.LogError("NetworkServiceLinux::GetData() Failed to find header");
                    return null;
                }

                for (int i = headerIndex; i < items.Length; i++)
                {
                    var value = items[i].Trim();
                    // Skips blank lines and any repeated header line.
                    if (string.IsNullOrEmpty(value) ||
                        value.StartsWith(headers.First()))
                    {
                        continue;
                    }

                    int j = 0;

                    var row = new Dictionary<string, string>();

                    foreach (var header in headers)
                    {
                        // The last header takes the rest of the line.
                        if (j + 1 >= indexes.Count)
                        {
                            // Last header index
                            row.Add(header, value.Substring(indexes[j]).Trim());
                            break;
                        }

                        // With Destination at offset 0 and Gateway at 16, Destination is
                        // value.Substring(0, 16).Trim(). A row shorter than a column start throws,
                        // and the catch then makes the whole result null.
                        row.Add(header, value.Substring(indexes[j], indexes[j + 1] - indexes[j]).Trim());
                        j++;
                    }

                    ret.Add(row);
                }

                return ret;
            }
            catch (Exception ex)
            {
                _logger.LogError($"NetworkServiceLinux::GetData() Exception {ex}");
                return null;
            }
        }

        // Received a list of items per line
        private List<List<string>> GetData(string command)
        {
            // This overload never returns null. A failing command yields an empty or partial list.
            var ret = new List<List<string>>();
            try
            {
                var output = _processService.ProcessCommand(command, "/bin/bash", true);

                var items = output.Split(Environment.NewLine.ToCharArray());
                // Splits at colons preceded by an even number of backslashes, then unescapes \x to
                // x. For example, "My\:Net:80" becomes ["My:Net", "80"], and "a\\:b" becomes
                // ["a\", "b"]. A blank line becomes a one-item list, which callers skip with their
                // Count checks.
                foreach (var item in items)
                {
                    // nmcli -t escapes ':' and '\' within a value with '\'
                    ret.Add(Regex.Split(item, @"(?<=(?<!\\)(?:\\\\)*):").Select(x => Regex.Replace(x, @"\\(.)", "$1")).ToList());
                }
            }
            catch (Exception ex)
            {
                _logger.LogError($"NetworkServiceLinux::GetData({command}) Exception {ex}");
            }

            return ret;
        }

        private bool GetResult(string result)
        {
            // Empty output counts as success.
            if (string.IsNullOrEmpty(result))
            {
                return true;
            }

            // Matching ignores case. "success" anywhere beats the failure words, so "failed ...
            // successfully" passes, and text with none of these words also passes.
            result = result.ToLower();
            if (result.Contains("success"))
            {
                return true;
            }
            else if (result.Contains("error") ||
                     result.Contains("failed") ||
                     result.Contains("unknown"))
            {
                return false;
            }

            return true;
        }
    }
}
