using System.Net;
using System.Net.Sockets;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using Talrora.Net;
using Talrora.Shop.Udp;
using Talrora.Shop.Udp.Emitter;

namespace Talrora.Shop.Tests;

public class PacketEmitterTests
{
    private const int Port = 41103;

    private static async Task<string> NextPayload(UdpClient group) => (await Datagrams.ReceiveAsync(group)).Packet.GetPayload<string>();

    private static async Task AssertSilent(UdpClient group)
    {
        // What was on its way when the repeat stopped may still come; after that, nothing.
        await Task.Delay(200);
        while (group.Available > 0) await group.ReceiveAsync();
        await Task.Delay(300);
        Assert.Equal(0, group.Available);
    }

    [Fact]
    public async Task The_emitter_sends_queued_and_repeated_packets_to_its_group_from_the_gateway_interface()
    {
        // The emitter binds to the interface that has a default gateway: that must be the project's own
        // network namespace (stubs/lan), never this machine's real interface.
        var lan = Environment.GetEnvironmentVariable("WAITER_LAN_ADDRESS");
        Assert.True(lan != null && lan == IpAddress.GetLocalIPv4IPv6().ipv4, "run the tests through stubs/lan");

        using var group = new UdpClient();
        group.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
        group.Client.Bind(new IPEndPoint(IPAddress.Any, Port));
        group.JoinMulticastGroup(IPAddress.Parse("224.0.0.111"), IPAddress.Parse(lan));

        using var emitter = new PacketEmitter(new UdpOptions { TerminalName = "till-1", Ipv4Address = "224.0.0.111", Port = Port });
        var health = emitter.Connect().FirstAsync().Timeout(TimeSpan.FromSeconds(5)).ToTask();

        emitter.AddQueue(UdpPacketSignature.MachineStatus, "queued");
        var (packet, from) = await Datagrams.ReceiveAsync(group);
        Assert.Equal(("till-1", UdpPacketSignature.MachineStatus, "queued"), (packet.TerminalName, packet.Signature, packet.GetPayload<string>()));
        Assert.Equal(IPAddress.Parse(lan), from.Address);
        Assert.True((await health).Healthy);

        var repeated = emitter.AddRepeated(Guid.NewGuid(), TimeSpan.FromMilliseconds(50), UdpPacketSignature.MachineStatus, "repeated");
        for (var i = 0; i < 3; i++) Assert.Equal("repeated", await NextPayload(group));
        emitter.RemoveRepeated(repeated);
        await AssertSilent(group);

        emitter.AddRepeated(Guid.NewGuid(), TimeSpan.FromMilliseconds(50), UdpPacketSignature.MachineStatus, "again");
        Assert.Equal("again", await NextPayload(group));
        emitter.ClearRepeated();
        await AssertSilent(group);

        // Repeats removed while a pass goes through them leave the emitter running.
        Exception error = null;
        using (emitter.Connect().Subscribe(_ => { }, e => error = e))
            for (var round = 0; round < 50; round++)
            {
                for (var i = 0; i < 50; i++) emitter.AddRepeated(Guid.NewGuid(), TimeSpan.Zero, UdpPacketSignature.MachineStatus, "many");
                await NextPayload(group);
                emitter.ClearRepeated();
            }
        Assert.Null(error);

        // Disposing closes its socket, so the port can be bound again without sharing it.
        group.Dispose();
        emitter.Dispose();
        using var again = new UdpClient(new IPEndPoint(IPAddress.Parse(lan), Port));
    }
}
