using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace Talrora.Net
{
    /// <summary>
    /// Static helpers for local IP addresses
    /// </summary>
    public static class IpAddress
    {

        /// <summary>
        /// Returns the last IPv4 and last IPv6 unicast address found on interfaces that are up and
        /// have a gateway; either stays empty when none is found.
        /// </summary>
        public static (string ipv4, string ipv6) GetLocalIPv4IPv6()
        {
            var ipv4 = "";
            var ipv6 = "";

            // Get a list of all network interfaces (usually one per network card, dialup, and VPN connection) 
            var networkInterfaces = NetworkInterface.GetAllNetworkInterfaces();

            foreach (var network in networkInterfaces)
            {
                if (network.OperationalStatus != OperationalStatus.Up) continue;

                // Read the IP configuration for each network 
                var properties = network.GetIPProperties();

                // Only interfaces with a gateway are considered; each may have multiple IP addresses
                if (properties.GatewayAddresses.Any())
                    foreach (var address in properties.UnicastAddresses)
                    {
                        // IPv4 
                        if (address.Address.AddressFamily == AddressFamily.InterNetwork)
                            ipv4 = address.Address.ToString();

                        // IPv6 
                        if (address.Address.AddressFamily == AddressFamily.InterNetworkV6)
                            ipv6 = address.Address.ToString();

                    }

            }

            return (ipv4, ipv6);
        }
    }
}
