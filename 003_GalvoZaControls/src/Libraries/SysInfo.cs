using System;
using System.Management;

namespace GalvoZa.Libraries
{
    public class SysInfo
    {
        /// <summary>
        /// The machine's model from WMI (Win32_ComputerSystem.Model, cut at the first '/' or '\'),
        /// empty when WMI does not answer.
        /// </summary>
        public string MarketingName { get; } = ReadModel();

        private static string ReadModel()
        {
            try
            {
                using (var searcher = new ManagementObjectSearcher(@"root\CIMV2", "SELECT Model FROM Win32_ComputerSystem"))
                {
                    foreach (ManagementObject computer in searcher.Get())
                        return Convert.ToString(computer["Model"]).Split('/', '\\')[0];
                }
            }
            catch (ManagementException ex)
            {
                Helpers.Log(ex.Message);
            }
            return "";
        }
    }
}
