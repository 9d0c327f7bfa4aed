/*
 * Reads device identity on Linux by running shell commands with /bin/bash through the process
 * service on every property read, with no caching. DeviceId reuses SerialNumber, so reading it
 * runs the cpuinfo command again.
 */
using IXVONO.Pi.Processing;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using System;
using System.IO;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;

namespace IXVONO.Pi.DeviceInfo
{
    public class DeviceInfoServiceLinux : IDeviceInfoService
    {
        private readonly IProcessService _processService;
        private readonly ILogger<IDeviceInfoService> _logger;

        public DeviceInfoServiceLinux(IProcessService processService, ILogger<IDeviceInfoService> logger)
        {
            _processService = processService;
            _logger = logger;
        }

        public string SerialNumber
        {
            get
            {
                // Keeps the second space-separated field of the cpuinfo Serial line; trimming
                // newline characters turns "abc123\n" into "abc123".
                var response = _processService.ProcessCommand("sudo cat /proc/cpuinfo | grep Serial | cut -d ' ' -f 2", "/bin/bash", true);

                return response.Trim(Environment.NewLine.ToCharArray());
            }
        }

        public string Model
        {
            get
            {
                // Returned exactly as the command outputs it, without trimming.
                return _processService.ProcessCommand("sudo cat /proc/device-tree/model","/bin/bash",true);
            }
        }

        public string OperatingSystemVersion
        {
            get
            {
                // Remains "ubuntu" when os-release has no NAME= line.
                string output = "ubuntu";
                string line;
                string response = _processService.ProcessCommand("sudo cat /etc/os-release", "/bin/bash", true);
                using(StringReader reader = new StringReader(response)) {
                    while((line = reader.ReadLine()) != null) {
                        // StartsWith skips PRETTY_NAME= and VERSION_ID=. VERSION is appended to
                        // whatever output holds, so NAME="Foo" then VERSION="1 (bar)" yields "Foo
                        // 1 (bar)". A VERSION line that comes before NAME is overwritten once NAME
                        // is read.
                        if(line.StartsWith("NAME=")) {
                            output = line.Replace("NAME=","").Trim('"');
                        }
                        if(line.StartsWith("VERSION=")) {
                            output = output + " " + line.Replace("VERSION=","").Trim('"');
                        }
                    }
                }
                return output;
            }
        }
        public string DeviceId
        {
            get
            {
                return SerialNumber;
            }
        }

        public string DeviceName
        {
            get
            {
                return _processService.ProcessCommand("hostnamectl | egrep -i \"Static hostname\" | awk '{print $NF}'","/bin/bash", true);
            }
        }
    }
}
