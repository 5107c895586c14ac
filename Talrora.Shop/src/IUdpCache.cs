using Talrora.Shop.Udp;

namespace Talrora.Shop;

public interface IUdpCache : IDisposable
{
    /// <summary>
    /// Queues the listener's packets of the given signatures and hands them to processPacket in order.
    /// </summary>
    void Start(Func<UdpPacket, Task> processPacket, params UdpPacketSignature[] packetSignatures);
}
