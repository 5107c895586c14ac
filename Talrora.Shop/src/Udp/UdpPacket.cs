using System.Text.Json;
using System.Text.Json.Serialization;

namespace Talrora.Shop.Udp;

/// <summary>
/// One datagram's content: its signature, the sending terminal and a payload. After a trip through
/// System.Text.Json the payload is a JsonElement, which GetPayload reads back as the sent type.
/// </summary>
public class UdpPacket
{
    [JsonConstructor]
    public UdpPacket(UdpPacketSignature signature, string terminalName, object payload)
    {
        Signature = signature;
        TerminalName = terminalName;
        Payload = payload;
    }

    public UdpPacketSignature Signature { get; }
    public string TerminalName { get; }
    public object Payload { get; }

    public T GetPayload<T>() => Payload is JsonElement json ? json.Deserialize<T>() : (T)Payload;
}
