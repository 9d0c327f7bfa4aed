/*
 * Gets Windows device identity from WMI queries through GetPropertyValue, except DeviceName, which
 * comes from Environment.MachineName. Each read runs its query again. When a query yields nothing
 * the caller gets a new random GUID, so values such as DeviceId can differ between reads.
 */
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Runtime.InteropServices;


namespace IXVONO.Pi.DeviceInfo
{
    public class DeviceInfoServiceWindows : IDeviceInfoService
    {

        private readonly ILogger<IDeviceInfoService> _logger;

        public DeviceInfoServiceWindows(ILogger<IDeviceInfoService> logger)
        {
            _logger = logger;
        }

        public string SerialNumber
        {
            get
            {
                return GetPropertyValue("Select * from Win32_BIOS", "SerialNumber");
            }
        }

        public string Model
        {
            get
            {
                return GetPropertyValue("Select Model from Win32_ComputerSystem", null);
            }
        }

        public string OperatingSystemVersion
        {
            get
            {
                return GetPropertyValue("Select Caption from Win32_OperatingSystem", null);
            }
        }
        public string DeviceId
        {
            get
            {
                return GetPropertyValue("Select UUID from Win32_ComputerSystemProduct", null);
            }
        }

        public string DeviceName
        {
            get
            {
                return Environment.MachineName;
            }
        }

        /// <summary>
        /// Gets a property of the first object that contains the property.
        /// </summary>
        /// <param name="query">MSDN Script Accessor Querey</param>
        /// <param name="tag">Tag to grab from the returned data.  If it is null it will return the first element.</param>
        /// <returns>The property as a sting</returns>
        private string GetPropertyValue(string query, string? tag)
        {
            // Off Windows the WMI block is skipped and the method falls through to a fresh GUID.
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                try
                {
                    using System.Management.ManagementObjectSearcher searcher = new System.Management.ManagementObjectSearcher(query);
                    using ManagementObjectCollection results = searcher.Get();
                    foreach (ManagementObject managementObject in results)
                    {
                        object val;
                        // With a tag, the named property is read; without one, the object's first
                        // property is used. Queries selecting a single column, such as Select
                        // Model, can pass null, while Select * names SerialNumber.
                        if (!string.IsNullOrEmpty(tag))
                        {
                            val = managementObject[tag];
                        }
                        else
                        {
                            IEnumerable<PropertyData> props = managementObject.Properties.OfType<PropertyData>();
                            val = managementObject.GetPropertyValue(props.First().Name);

                        }
                        // The first object with a non-null value wins; a null value moves on to
                        // the next object.
                        if(val is not null) 
                        {
                            return val.ToString();
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    // Errors are logged and the method goes on to return a GUID instead of
                    // throwing.
                    _logger.LogInformation($"CommandService::GetPropertyValue({query}) Exeption {ex}");
                }
            }
            // Reached when not on Windows, when a query throws, or when no object gives a value;
            // each call returns a different GUID.
            return Guid.NewGuid().ToString();
        }
    }
}
