/*
 * Tests a multicast packet listener and a cache built on it by sending packets to a loopback port.
 * The Listener helper is called first in each test and returns only once a probe has come through.
 * The first test checks that the listener publishes every decoded packet and that a
 * signature-filtered subscription skips the others. The second test checks that UdpCache passes
 * the packets of its signature to a processor one after another, goes on after a failure, and
 * stops once disposed.
 */
using System.Net;
using System.Net.Sockets;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using Microsoft.Extensions.Logging.Abstractions;
using Talrora.Shop.Udp;
using Talrora.Shop.Udp.Listener;

namespace Talrora.Shop.Tests;

public class PacketTests
{
    /// <summary>
    /// Payload shape serialised into a packet and read back through GetPayload&lt;Node[]&gt;.
    /// </summary>
    public record Node(string Name, string Ipv4);

    /// <summary>
    /// Any signature other than MachineStatus; used for probes and for packets the filtered
    /// subscription and the cache must skip.
    /// </summary>
    private static readonly UdpPacketSignature Other = (UdpPacketSignature)7;

    private static PacketListener Listener(int port)
    {
        var listener = new PacketListener(new UdpOptions { TerminalName = "test", Ipv4Address = "224.0.0.111", Port = port }, "127.0.0.1");
        // The listener subscribes to its socket on a background task and drops what it reads before
        // that, so probe until one gets through; a later probe may still arrive after that.
        var ready = listener.Connect().FirstAsync().ToTask();
        while (!ready.Wait(500)) Datagrams.Send(new UdpPacket(Other, "probe", null), port);
        // Probes may still reach subscribers after this returns, so callers filter them out by
        // terminal name.
        return listener;
    }

    [Fact]
    public async Task The_listener_publishes_datagrams_sent_to_its_address_and_filters_by_signature()
    {
        // Each test has its own port, so late probes or packets from one test don't reach another
        // test's listener.
        using var listener = Listener(41101);
        // Both subscriptions are made before anything is sent so no packet is missed. The timeout
        // makes a missing packet fail the test instead of hanging it.
        var all = listener.Connect().Where(p => p.TerminalName != "probe").Take(2).ToList().Timeout(TimeSpan.FromSeconds(5)).ToTask();
        var status = listener.Connect(UdpPacketSignature.MachineStatus).FirstAsync().Timeout(TimeSpan.FromSeconds(5)).ToTask();

        // A datagram that is not a packet is dropped and the listener goes on.
        using (var raw = new UdpClient()) raw.Send(new byte[] { 1, 2, 3 }, new IPEndPoint(IPAddress.Loopback, 41101));
        Datagrams.Send(new UdpPacket(Other, "till", "ignored"), 41101);
        Datagrams.Send(new UdpPacket(UdpPacketSignature.MachineStatus, "till", new[] { new Node("till", "10.0.0.5") }), 41101);

        var packet = await status;
        Assert.Equal(("till", "till", "10.0.0.5"), (packet.TerminalName, packet.GetPayload<Node[]>()[0].Name, packet.GetPayload<Node[]>()[0].Ipv4));
        Assert.Equal(new[] { Other, UdpPacketSignature.MachineStatus }, (await all).Select(p => p.Signature));
    }

    [Fact]
    public async Task UdpCache_hands_the_packets_of_its_signatures_to_the_processor_in_order_until_disposed()
    {
        using var listener = Listener(41102);
        // A cache that is disposed without being started must leave the listener usable for the
        // next cache.
        new UdpCache(listener, NullLogger<UdpCache>.Instance).Dispose();
        var cache = new UdpCache(listener, NullLogger<UdpCache>.Instance);
        var processed = new List<string>();
        // Released before the delay, so three releases mean "c" has begun.
        var started = new SemaphoreSlim(0);
        cache.Start(async p =>
        {
            var payload = p.GetPayload<string>();
            started.Release();
            // "c" is still running when Dispose is called, so it only reaches the list if Dispose
            // waits for it.
            await Task.Delay(payload == "c" ? 300 : 1);
            processed.Add(payload);
            // A packet that fails leaves the later ones to be processed.
            if (payload == "a") throw new InvalidOperationException(payload);
        }, UdpPacketSignature.MachineStatus);

        foreach (var payload in new[] { "a", "b", "c" })
        {
            Datagrams.Send(new UdpPacket(UdpPacketSignature.MachineStatus, "till", payload), 41102);
            Datagrams.Send(new UdpPacket(Other, "till", "other"), 41102);
        }
        // Disposing while "c" is processed waits for it.
        for (var i = 0; i < 3; i++) Assert.True(await started.WaitAsync(TimeSpan.FromSeconds(5)));
        cache.Dispose();
        Assert.Equal(new[] { "a", "b", "c" }, processed);

        // With a 300 ms wait, a packet after disposal would have time to be processed.
        Datagrams.Send(new UdpPacket(UdpPacketSignature.MachineStatus, "till", "late"), 41102);
        await Task.Delay(300);
        Assert.Equal(3, processed.Count);
    }
}
