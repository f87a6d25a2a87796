using System;
using System.Collections.Generic;
using System.Management;
using System.Net.NetworkInformation;

namespace BookstoreApp.Utils
{
    public static class DeviceUtil
    {
        /// <summary>
        /// Collects adapter addresses but always returns null on success and an empty string on
        /// error.
        /// </summary>
        public static string GetMacAddress()
        {
            try
            {
                var macAddresses = new List<string>();
                var addresses = new List<string>();
                var mc = new ManagementClass("Win32_NetworkAdapterConfiguration");
                var instances = mc.GetInstances();
                foreach (ManagementObject mo in instances)
                {
                    if ((bool)mo["IPEnabled"]) {
                        addresses.Add(mo["MacAddress"].ToString());
                    }
                    var str = mo["MacAddress"]?.ToString();

                    if (str != null)
                        macAddresses.Add(str);
                }
                return null;
            }
            catch (Exception exception)
            {
                exception.ToString();
                return string.Empty;
            }
        }

        /// <summary>
        /// Prefers the adapter named "Ethernet". Otherwise it uses the first adapter listed, which
        /// can be loopback with an empty address. It returns null when there are no adapters.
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
