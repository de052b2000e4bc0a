/*
 * Declares listing physical addresses as strings and producing one hash string from them.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Lannera.VSPlugin.Core.Contracts.Services
{
    public interface IPhysicalAddressProvider
    {
        List<string> GetPhysicalAddresses();

        /// <summary>
        /// The delimiter is marked Optional, so callers may leave it out.
        /// </summary>
        string GetPhysicalAddressHash([Optional]string delimiter);
    }
}
