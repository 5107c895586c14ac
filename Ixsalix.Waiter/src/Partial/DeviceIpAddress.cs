using Talrora.Net;

namespace Ixsalix.Waiter.Partial;

public static class DeviceIpAddress
{
    /// <summary>
    /// The IPv4 address of the device's interface that has a gateway.
    /// </summary>
    public static string GetLocalIPv4() => IpAddress.GetLocalIPv4IPv6().ipv4;
}
