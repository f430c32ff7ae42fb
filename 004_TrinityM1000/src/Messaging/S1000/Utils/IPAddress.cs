/*
 * Wraps System.Net.IPAddress so callers can parse an address, print it, and check whether it is
 * one of the placeholder addresses Any or None.
 */
using System;

namespace LORVEVIK.Embedded.Messaging.S1000.Utils
{
    public class IPAddress
    {
        public static readonly IPAddress Any = new IPAddress(System.Net.IPAddress.Any);
        public static readonly IPAddress None = new IPAddress(System.Net.IPAddress.None);

        private readonly System.Net.IPAddress address;

        /// <summary>
        /// Instances come only from Parse or the two static fields.
        /// </summary>
        private IPAddress(System.Net.IPAddress address)
        {
            this.address = address;
        }

        public static IPAddress Parse(string ipString)
        {
            return new IPAddress(System.Net.IPAddress.Parse(ipString));
        }

        public bool IsEmpty()
        {
            return address.Equals(System.Net.IPAddress.Any) || address.Equals(System.Net.IPAddress.None);
        }

        public override string ToString()
        {
            return address.ToString();
        }
    }
}
