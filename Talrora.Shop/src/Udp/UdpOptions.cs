namespace Talrora.Shop.Udp;

/// <summary>
/// The multicast group (Ipv4Address) and port packets travel on, and the name this terminal signs them with.
/// </summary>
public class UdpOptions
{
    public string TerminalName { get; set; }
    public string Ipv4Address { get; set; }
    public int Port { get; set; }
}
