// Plain stand-in for WMI (Windows Management Instrumentation, System.Management): only the members that
// evtarix.CSPrint calls, written from those callers. It answers the query of the class Win32_OperatingSystem
// with this machine's own values, read when asked; a query of any other class finds nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace System.Management
{
    public class ManagementObjectSearcher : IDisposable
    {
        private readonly string queryString;

        public ManagementObjectSearcher(string queryString)
        {
            this.queryString = queryString;
        }

        public ManagementObjectCollection Get()
        {
            var found = new ManagementObjectCollection();
            Match query = Regex.Match(queryString, @"\bfrom\s+(\w+)", RegexOptions.IgnoreCase);
            if (query.Success && query.Groups[1].Value.Equals("Win32_OperatingSystem", StringComparison.OrdinalIgnoreCase))
                found.Add(OperatingSystem());
            return found;
        }

        private static ManagementObject OperatingSystem()
        {
            // Lines such as 'MemTotal:  16314788 kB' and 'PRETTY_NAME="Debian GNU/Linux 12 (bookworm)"'.
            Dictionary<string, string> memory = File.ReadLines("/proc/meminfo").Select(line => line.Split(':'))
                .ToDictionary(pair => pair[0], pair => pair[1].Replace("kB", "").Trim());
            string caption = File.ReadLines("/etc/os-release").FirstOrDefault(line => line.StartsWith("PRETTY_NAME="));
            var os = new ManagementObject();
            os.properties["Caption"] = caption?.Substring("PRETTY_NAME=".Length).Trim('"');
            os.properties["Version"] = File.ReadAllText("/proc/sys/kernel/osrelease").Trim();
            os.properties["OSArchitecture"] = Environment.Is64BitOperatingSystem ? "64-bit" : "32-bit";
            os.properties["TotalVisibleMemorySize"] = ulong.Parse(memory["MemTotal"]);
            os.properties["FreePhysicalMemory"] = ulong.Parse(memory["MemAvailable"]);
            return os;
        }

        // The stand-in holds no handle of the system's: there is nothing to release.
        public void Dispose() { }
    }

    public class ManagementObjectCollection : List<ManagementObject>, IDisposable
    {
        public void Dispose() { }
    }

    public class ManagementObject : IDisposable
    {
        internal readonly Dictionary<string, object> properties = new Dictionary<string, object>();

        public object this[string propertyName] => properties[propertyName];

        public void Dispose() { }
    }
}
