/*
 * Serializes a UdpPacket to JSON, encodes it as ASCII, gzip-compresses it and sends it as one
 * datagram from a fresh UdpClient. Receiving waits up to five seconds for one datagram, then
 * decompresses and deserializes it and returns the packet with its sender's endpoint.
 */
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using Talrora.Shop.Udp;

namespace Talrora.Shop.Tests;

/// <summary>
/// The wire format the emitter writes and the listener reads: a UdpPacket as gzip-compressed JSON.
/// </summary>
internal static class Datagrams
{
    public static void Send(UdpPacket packet, int port) => Send(packet, new IPEndPoint(IPAddress.Loopback, port));

    public static void Send(UdpPacket packet, IPEndPoint target)
    {
        using var compressed = new MemoryStream();
        // The gzip stream must be disposed before ToArray is called, which the inner using block
        // ensures, or its final block would be missing.
        using (var gzip = new GZipStream(compressed, CompressionMode.Compress))
            gzip.Write(Encoding.ASCII.GetBytes(JsonSerializer.Serialize(packet)));
        using var sender = new UdpClient();
        sender.Send(compressed.ToArray(), target);
    }

    public static async Task<(UdpPacket Packet, IPEndPoint From)> ReceiveAsync(UdpClient client)
    {
        var datagram = await client.ReceiveAsync().WaitAsync(TimeSpan.FromSeconds(5));
        using var gzip = new GZipStream(new MemoryStream(datagram.Buffer), CompressionMode.Decompress);
        return (JsonSerializer.Deserialize<UdpPacket>(gzip), datagram.RemoteEndPoint);
    }
}
