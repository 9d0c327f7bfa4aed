/*
 * Gets macOS device identity by running each command through bash -c on every property read and
 * returning its trimmed standard output.
 */
using System;
using System.Diagnostics;
using System.Runtime;
using System.Runtime.CompilerServices;



namespace IXVONO.Pi.DeviceInfo
{
    public sealed class DeviceInfoServiceMac : IDeviceInfoService
    {
        public string Model => RunShellCommand("system_profiler SPHardwareDataType | awk '/Model Name/ {print $3, $4, $5}'").Trim();
        /// <summary>
        /// Trim strips only the ends, so the product name and version stay separated by the newline
        /// between the two commands' output.
        /// </summary>
        public string OperatingSystemVersion => RunShellCommand("sw_vers -productName && sw_vers -productVersion").Trim();
        public string DeviceId => RunShellCommand("system_profiler SPHardwareDataType | awk '/Hardware UUID/ {print $3}'").Trim();
        public string DeviceName => RunShellCommand("scutil --get ComputerName").Trim();
        public string SerialNumber => RunShellCommand("system_profiler SPHardwareDataType | awk '/Serial Number/ {print $4}'").Trim();

        private static string RunShellCommand(string command)
        {
            // ReadToEnd returns only once bash closes its output, so each property read waits for
            // its command to finish.
            var info = new ProcessStartInfo("bash", $"-c \"{command}\"")
            {
                RedirectStandardOutput = true,
                UseShellExecute = false,
                CreateNoWindow = true
            };

            using (var process = Process.Start(info))
            using (var reader = process.StandardOutput)
            {
                return reader.ReadToEnd();
            }
        }
    }
}
