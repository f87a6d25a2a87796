/*
 * Reads a network adapter's hardware address in two ways. GetMacAddress queries WMI's
 * Win32_NetworkAdapterConfiguration and logs any failure through FileUtil.AddLog. GetMacAddress2
 * enumerates NetworkInterface and has no try/catch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Net.NetworkInformation;

namespace BookstoreApp.Utils
{
    public static class DeviceUtil
    {
        /// <summary>
        /// Returns the address of the first IP-enabled adapter, else the first address listed,
        /// null when there is none, and an empty string on error, which is logged.
        /// </summary>
        public static string GetMacAddress()
        {
            try
            {
                var macAddresses = new List<string>();
                var addresses = new List<string>();
                using var mc = new ManagementClass("Win32_NetworkAdapterConfiguration");
                using var instances = mc.GetInstances();
                foreach (ManagementObject mo in instances)
                {
                    // Adapters with IPEnabled true go to the preferred list. Every adapter with an
                    // address also goes to the fallback list.
                    if ((bool)mo["IPEnabled"] && mo["MacAddress"] != null) {
                        addresses.Add(mo["MacAddress"].ToString());
                    }
                    var str = mo["MacAddress"]?.ToString();

                    if (str != null)
                        macAddresses.Add(str);
                    // Each WMI object is disposed as soon as it has been read.
                    mo.Dispose();
                }
                return addresses.FirstOrDefault() ?? macAddresses.FirstOrDefault();
            }
            catch (Exception exception)
            {
                FileUtil.AddLog(exception.ToString());
                return string.Empty;
            }
        }

        /// <summary>
        /// Prefers the adapter whose name is exactly "Ethernet", taking the last one if there are
        /// several. Otherwise it takes the first adapter listed, or null if there are none.
        /// PhysicalAddress.ToString writes hex digits without separators, so this format can differ
        /// from GetMacAddress's.
        /// </summary>
        public static string GetMacAddress2()
        {
            var nics = NetworkInterface.GetAllNetworkInterfaces();
            string first = null;
            string other = null;

            foreach (NetworkInterface nic in nics)
            {
                if (nic.Name == "Ethernet")
                {
                    first = nic.GetPhysicalAddress().ToString();
                }

                if (other == null)
                {
                    other = nic.GetPhysicalAddress().ToString();
                }
            }

            return first ?? other;
        }
    }
}
