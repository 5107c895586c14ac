/*
 * Pairs a signature with an untyped payload; ToString shows only the signature.
 */
namespace Talrora.Shop.Udp.Emitter;

public class PacketEmitterQueueItem
{
    public UdpPacketSignature Signature { get; set; }
    public object Payload { get; set; }

    public override string ToString() => Signature.ToString();
}
