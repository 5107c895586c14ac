/*
 * Covers several helpers: StopOnDisposeTask's run loop, UdpListener's datagram stream over a
 * UdpClientShared, CopyFrom between objects, and ToEnum parsing. The listener test binds both ends
 * to loopback port 0 and reads the chosen port back. Each asynchronous wait subscribes before the
 * event it expects and carries a five-second timeout.
 */
using System.Net;
using System.Net.Sockets;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using Talrora.Common;
using Talrora.Net.Udp;

namespace Talrora.Tests;

public class CommonTests
{
    private static void WaitFor(Func<bool> condition)
    {
        // Checks up to 200 times at 10 ms, about two seconds, then asserts once more so that a
        // late success still passes.
        for (var i = 0; i < 200 && !condition(); i++) Thread.Sleep(10);
        Assert.True(condition());
    }

    [Fact]
    public void StopOnDisposeTask_waits_between_runs_wakes_on_ForceRun_and_stops_on_Dispose()
    {
        var runs = 0;
        var task = new StopOnDisposeTask(60000, null, "test");
        task.Start(_ => Interlocked.Increment(ref runs));
        WaitFor(() => runs == 1);
        // With a 60000 wait, no second run comes on its own within this pause.
        Thread.Sleep(100);
        Assert.Equal(1, runs);

        task.ForceRun();
        WaitFor(() => runs == 2);

        // ForceRun wakes the loop, after which runs follow every 10 until more than five have been
        // counted.
        task.WaitTime = 10;
        task.ForceRun();
        WaitFor(() => runs > 5);

        // After Dispose the counter stays put.
        task.Dispose();
        var stopped = runs;
        Thread.Sleep(100);
        Assert.Equal(stopped, runs);
    }

    [Fact]
    public async Task UdpListener_publishes_datagrams_with_their_sender_until_cancelled()
    {
        using var client = new UdpClientShared(0, "127.0.0.1");
        var target = (IPEndPoint)client.Client.LocalEndPoint;
        using var sender = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
        using var cancellation = new CancellationTokenSource();
        var listener = new UdpListener(client);

        var stream = listener.Start(cancellation.Token);
        // A second Start while one stream is live returns null.
        Assert.Null(listener.Start(cancellation.Token));
        var first = stream.FirstAsync().Timeout(TimeSpan.FromSeconds(5)).ToTask();
        sender.Send(new byte[] { 1, 2, 3 }, 3, target);

        var datagram = await first;
        Assert.Equal(new byte[] { 1, 2, 3 }, datagram.Data);
        Assert.Equal(sender.Client.LocalEndPoint, datagram.EndPoint);

        // ToList only completes when the stream ends, so an empty list shows that cancellation
        // ended it and that the datagram sent afterwards was not published.
        var rest = stream.ToList().Timeout(TimeSpan.FromSeconds(5)).ToTask();
        cancellation.Cancel();
        sender.Send(new byte[] { 4 }, 1, target);
        Assert.Empty(await rest);

        // A client closed while a receive is pending ends the stream.
        var closedClient = new UdpClientShared(0, "127.0.0.1");
        // The stream is subscribed before Close, so a receive is pending when the client closes.
        var ended = new UdpListener(closedClient).Start(CancellationToken.None).ToList().Timeout(TimeSpan.FromSeconds(5)).ToTask();
        closedClient.Close();
        Assert.Empty(await ended);
    }

    private class Item
    {
        public string Name { get; set; }
        public int Count { get; set; }
        public string Label => $"{Name}:{Count}";
    }

    private class LabelledItem : Item
    {
        public string Colour { get; set; }
    }

    [Fact]
    public void CopyFrom_copies_writable_properties_and_rejects_null()
    {
        var target = new Item { Name = "old", Count = 1 };
        Assert.Same(target, target.CopyFrom(new Item { Name = "new", Count = 2 }));
        Assert.Equal("new:2", target.Label);
        Assert.Throws<ArgumentNullException>(() => target.CopyFrom(null));

        // A derived target keeps what a base source lacks.
        var derived = new LabelledItem { Name = "old", Colour = "red" };
        // Colour keeps red because the Item source has no such property.
        derived.CopyFrom(new Item { Name = "new", Count = 3 });
        Assert.Equal(("new:3", "red"), (derived.Label, derived.Colour));
    }

    [Fact]
    public void ToEnum_parses_names_and_falls_back_to_default()
    {
        Assert.Equal(DayOfWeek.Friday, "Friday".ToEnum<DayOfWeek>());
        // An unknown name or null yields the default, Sunday, rather than throwing.
        Assert.Equal(default(DayOfWeek), "Someday".ToEnum<DayOfWeek>());
        Assert.Equal(default(DayOfWeek), ((string)null).ToEnum<DayOfWeek>());
    }
}
