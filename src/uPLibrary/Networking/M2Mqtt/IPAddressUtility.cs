/*
 * Extension method that returns an IPAddress's address family through a method call instead of the
 * property.
 */
using System.Net;
using System.Net.Sockets;

namespace uPLibrary.Networking.M2Mqtt
{
    public static class IPAddressUtility
    {
        public static AddressFamily GetAddressFamily(this IPAddress ipAddress)
        {
            return ipAddress.AddressFamily;
        }
    }
}
