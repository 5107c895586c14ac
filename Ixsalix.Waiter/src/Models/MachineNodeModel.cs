namespace Ixsalix.Waiter.Models;

/// <summary>
/// A machine on the shop's network, as its status packets describe it.
/// </summary>
public sealed class MachineNodeModel
{
    public string Name { get; set; }
    public string MachineName { get; set; }
    public string Ipv4 { get; set; }
    public DateTime LastHeartBeat { get; set; }
}
