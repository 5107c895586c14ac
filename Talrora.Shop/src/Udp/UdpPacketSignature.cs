namespace Talrora.Shop.Udp;

/// <summary>
/// What a packet carries.
/// </summary>
public enum UdpPacketSignature
{
    MachineStatus
}
