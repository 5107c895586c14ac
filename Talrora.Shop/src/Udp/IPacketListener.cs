namespace Talrora.Shop.Udp;

public interface IPacketListener : IDisposable
{
    IObservable<UdpPacket> Connect();

    /// <summary>
    /// Only the packets of the given signatures.
    /// </summary>
    IObservable<UdpPacket> Connect(params UdpPacketSignature[] signatures);
}
