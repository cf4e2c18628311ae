/*
 * Reads print-server settings from fixed subkeys of the local machine registry, and returns null
 * when the subkey or the named value is missing.
 */
using Microsoft.Win32;

namespace evtarix.SharedToolsNet
{
    public class Common
    {
        public static string GetPrintServerInstallPath()
        {
            string result = null;
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Lornetro\SRVIMP\0,1,5,0\GENERAL"))
            if (key != null)
            {
                // A missing name gives null, which the cast keeps; a non-string value such as a
                // DWORD makes the cast throw.
                result = (string)key.GetValue("Path");
            }
            return result;
        }

        public static string GetReportValue(string moduleName)
        {
            string result = null;
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Lornetro\SRVIMP\0,1,5,0\REPORT"))
            if (key != null)
            {
                result = (string)key.GetValue(moduleName);
            }
            return result;
        }
    }
}
