// Stand-in for WMI (System.Management), Windows' own management service, which Mono does not
// implement. Compiled off Windows only. It answers the two classes this program asks for from what
// .NET sees of this machine: Win32_NetworkAdapterConfiguration from its network interfaces and
// Win32_LogicalDisk from its drives, with the members this program calls.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace System.Management
{
    public class ManagementObject
    {
        private readonly Dictionary<string, object> properties;

        private ManagementObject(Dictionary<string, object> properties)
        {
            this.properties = properties;
        }

        public object this[string propertyName]
        {
            get
            {
                return this.properties[propertyName];
            }
        }

        /// <summary>
        /// The instances of a WMI class, read from this machine now.
        /// </summary>
        internal static ManagementObject[] OfClass(string className)
        {
            switch (className.Trim().ToUpperInvariant())
            {
                case "WIN32_NETWORKADAPTERCONFIGURATION":
                    return NetworkInterface.GetAllNetworkInterfaces().Select(adapter =>
                    {
                        IPAddress[] addresses = adapter.GetIPProperties().UnicastAddresses.Select(unicast => unicast.Address).ToArray();
                        return new ManagementObject(new Dictionary<string, object>
                        {
                            { "IPEnabled", (adapter.OperationalStatus == OperationalStatus.Up) && addresses.Any(address => address.AddressFamily == AddressFamily.InterNetwork) },
                            { "IPAddress", addresses.Select(address => address.ToString()).ToArray() },
                            { "MACAddress", string.Join(":", adapter.GetPhysicalAddress().GetAddressBytes().Select(b => b.ToString("X2"))) },
                        });
                    }).ToArray();
                case "WIN32_LOGICALDISK":
                    // .NET's DriveType numbers its kinds as WMI does: 2 removable, 3 fixed, 4 network.
                    return DriveInfo.GetDrives().Select(drive => new ManagementObject(new Dictionary<string, object>
                    {
                        { "DeviceID", drive.Name },
                        { "DriveType", (int)drive.DriveType },
                    })).ToArray();
                default:
                    throw new NotSupportedException("WMI class " + className + " has no stand-in");
            }
        }
    }

    public class ManagementClass
    {
        private readonly string path;

        public ManagementClass(string path)
        {
            this.path = path;
        }

        public ManagementObject[] GetInstances()
        {
            return ManagementObject.OfClass(this.path);
        }
    }

    public class ManagementObjectSearcher
    {
        private readonly string queryString;

        public ManagementObjectSearcher(string queryString)
        {
            this.queryString = queryString;
        }

        /// <summary>
        /// Runs a "SELECT * FROM class" query: every instance of the class.
        /// </summary>
        public ManagementObject[] Get()
        {
            int from = this.queryString.ToUpperInvariant().LastIndexOf(" FROM ");
            return ManagementObject.OfClass(this.queryString.Substring(from + 6));
        }
    }
}
