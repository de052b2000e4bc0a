/*
 * Returns the current time from an NTP server over UDP, and falls back to DateTime.UtcNow when any
 * step of that query throws.
 */
namespace Lannera.VSPlugin.Core.Source.Infrastructure.DateTime
{
    using System;
    using System.Net;
    using System.Net.Sockets;
    using Contracts.Infrastructure;


    public class DateTimeProvider : IDateTimeProvider
    {
        public DateTime GetCurrentDateTime()
        {
            try
            {
                return GetNetworkTime();
            }
            catch (Exception)
            {
                return DateTime.UtcNow;
            }
        }

        private DateTime GetNetworkTime()
        {
            var ntpData = new byte[48];
            ntpData[0] = 0x1B;
            var addresses = Dns.GetHostEntry("time.windows.com").AddressList;
            // Only the first DNS address is tried, and the 3000 ms receive timeout turns a silent
            // server into an exception and so into the fallback.
            var ipEndPoint = new IPEndPoint(addresses[0], 123);
            var socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            socket.Connect(ipEndPoint);
            socket.ReceiveTimeout = 3000;
            socket.Send(ntpData);
            socket.Receive(ntpData);
            socket.Close();
            ulong intPart = BitConverter.ToUInt32(ntpData, 40);
            ulong fractPart = BitConverter.ToUInt32(ntpData, 44);
            intPart = SwapEndianness(intPart);
            fractPart = SwapEndianness(fractPart);
            // The NTP fields count from 1900 in seconds plus a 32-bit fraction; a fraction of
            // 0x80000000 adds 0x80000000*1000/0x100000000 = 500 ms.
            var milliseconds = intPart * 1000 + fractPart * 1000 / 0x100000000L;
            var networkDateTime = (new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc)).AddMilliseconds((long)milliseconds);
            return networkDateTime.ToLocalTime();
        }

        /// <summary>
        /// Reverses the byte order of the low 32 bits, e.g. 0x11223344 becomes 0x44332211, turning
        /// the big-endian field that BitConverter read on a little-endian host into its value.
        /// </summary>
        private uint SwapEndianness(ulong x)
        {
            return (uint)(((x & 0x000000ff) << 24) + ((x & 0x0000ff00) << 8) + ((x & 0x00ff0000) >> 8) + ((x & 0xff000000) >> 24));
        }
    }
}
