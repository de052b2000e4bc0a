/*
 * Lists the hardware address of every network interface on the machine as colon-separated
 * uppercase hex, drops blanks and duplicates, and passes each through CryptoUtils.SHA1Hash. The
 * resulting hashes can also be joined into one string.
 */
using System;
using System.Collections.Generic;
using Lannera.VSPlugin.Core.Contracts.Services;
using Lannera.VSPlugin.Core.Source.Utils;
using System.Linq;
using System.Net.NetworkInformation;

namespace Lannera.VSPlugin.Core.Source.Infrastructure.Net
{
    public class PhysicalAddressProvider : IPhysicalAddressProvider
    {
        public List<string> GetPhysicalAddresses()
        {
            var nics = NetworkInterface.GetAllNetworkInterfaces();
            var addresses = new List<string>(nics.Length);

            foreach (NetworkInterface nic in nics)
            {
                // Bytes 0x00, 0x1A, 0x2B become "00:1A:2B". An interface with no hardware address
                // gives an empty string.
                addresses.Add(string.Join(":", nic.GetPhysicalAddress().GetAddressBytes().Select(b => b.ToString("X2"))).ToUpper());
            }

            return addresses.Where(s => !string.IsNullOrWhiteSpace(s)).Distinct().Select(CryptoUtils.SHA1Hash).ToList();
        }

        public string GetPhysicalAddressHash(string delimiter = null)
        {
            // A null delimiter is treated as empty by string.Join, so the hashes are concatenated
            // directly.
            return string.Join(delimiter, GetPhysicalAddresses().ToArray());
        }
    }
}
