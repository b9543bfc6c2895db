using System.Management;

namespace Tools
{
    /// <summary>Hardware identifiers of this PC, read through WMI (Windows only; elsewhere WMI throws).</summary>
    public static class SystemInfo
    {
        /// <summary>ProcessorId of the first processor.</summary>
        public static string GetCpuId()
        {
            return First("SELECT ProcessorId FROM Win32_Processor", "ProcessorId");
        }

        /// <summary>Serial number of the first hard disk.</summary>
        public static string GetMainHardDiskId()
        {
            return First("SELECT SerialNumber FROM Win32_DiskDrive WHERE Index = 0", "SerialNumber");
        }

        private static string First(string query, string property)
        {
            using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(query))
            {
                foreach (ManagementBaseObject item in searcher.Get())
                {
                    object value = item[property];
                    if (value != null)
                    {
                        return value.ToString().Trim();
                    }
                }
            }
            return string.Empty;
        }
    }
}
