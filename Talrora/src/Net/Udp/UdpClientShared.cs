/*
 * Creates a UDP client whose socket allows address reuse, so several instances can bind the same
 * port, and binds it at construction to the given local address or, when none is given, to the
 * IPv4 address IpAddress.GetLocalIPv4IPv6 picks.
 */
using System.Net;
using System.Net.Sockets;

namespace Talrora.Net.Udp
{
    public class UdpClientShared: UdpClient
    {
        public UdpClientShared(int ipPort, string localIpAddress = null)
        {
            ExclusiveAddressUse = false;
            Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            Client.ExclusiveAddressUse = false;

            if(string.IsNullOrEmpty(localIpAddress))
                localIpAddress = IpAddress.GetLocalIPv4IPv6().ipv4;
            Client.Bind(new IPEndPoint(IPAddress.Parse(localIpAddress), ipPort));

        }

    }
}
