using System;
using System.Linq;

namespace Lorvolin.Bus.Asx.Logic.Setting
{
    /// <summary>Conversions of MAC addresses.</summary>
    public static class ConvertMAC
    {
        /// <summary>The bytes of a MAC address written as hex pairs with "-" or ":" between them; empty for no address.</summary>
        public static byte[] ToByteArry(string mac)
        {
            return string.IsNullOrEmpty(mac) ? new byte[0] : mac.Split('-', ':').Select(part => Convert.ToByte(part, 16)).ToArray();
        }
    }
}
