using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Text;
using System.Text.Json;
using Talrora.Net.Udp;

namespace Talrora.Shop.Udp.Emitter;

/// <summary>
/// https://info.support.huawei.com/info-finder/help/eSight/eSight/eSight/V300R002C30/zh/npd1469600301296.html
/// 
/// Besides general addresses, the Internet Protocol Version4 (IPv4) also provides special addresses in the
/// range of 224.0.0.0 to 239.255.255.255 for the multicast protocol. This range of addresses is defined as the Class D address
/// and cannot be allocated as the host address. As an extension to the unicast protocol, the multicast protocol implements
/// group communications. In this manner, source computers can send a packet to a group of destination computers. The
/// Class D address must be used as the destination IP address of the packet sent by the source computer. The address range
/// 224.0.0.0 to 224.0.0.255 is reserved for local network control.
/// An IP address in the range from 224.0.1.0 to 238.255.255.255 is used as the group address on the Internet.
/// An IP address in the range from 239.0.0.0 to 239.255.255.255 is used for private networks.
/// </summary>
public sealed class PacketEmitter : IPacketEmitter
{
    #region private declarations

    private readonly UdpOptions m_options;
    private readonly IPEndPoint m_multicastEndPoint;
    private readonly UdpClientShared m_udpClientShared;
    private readonly CancellationTokenSource m_cancellationTokenSource;
    private readonly ConcurrentQueue<PacketEmitterQueueItem> m_packetEmitterQueueItems;
    private readonly ConcurrentDictionary<Guid, PacketEmitterRepeatedItem> m_packetEmitterRepeatedItems;

    private Task m_emitterTask;
    private bool disposedValue;
    private Subject<EmitterHealth> m_healthSubject;

    #endregion

    #region constructor

    public PacketEmitter(UdpOptions options)
    {
        m_options = options;
        m_healthSubject = null;
        m_cancellationTokenSource = new CancellationTokenSource();
        m_packetEmitterQueueItems = new ConcurrentQueue<PacketEmitterQueueItem>();
        m_packetEmitterRepeatedItems = new ConcurrentDictionary<Guid, PacketEmitterRepeatedItem>();
        var multicastIpv4Address = IPAddress.Parse(m_options.Ipv4Address);
        m_multicastEndPoint = new IPEndPoint(multicastIpv4Address, m_options.Port);
        m_udpClientShared = new UdpClientShared(m_options.Port, null);
        // The group is joined on the address the shared client is bound to, and the same port
        // serves as both the local port and the destination port.
        m_udpClientShared.JoinMulticastGroup(
            multicastIpv4Address,
            ((IPEndPoint) m_udpClientShared.Client.LocalEndPoint).Address
        );
        Start();
    }

    #endregion

    #region IPacketEmitter

    private void Dispose(bool disposing)
    {
        if (!disposedValue)
        {
            // Stop runs first, so the loop is cancelled and given up to one second to end before
            // the client and token source it uses are disposed.
            Stop(m_cancellationTokenSource.Token);
            m_udpClientShared.Dispose();
            m_cancellationTokenSource.Dispose();
            m_healthSubject?.Dispose();
            disposedValue = true;
        }
    }

    ~PacketEmitter()
    {
        Dispose(false);
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    public IObservable<EmitterHealth> Connect()
    {
        // Once the emitter task has ended there is no subject, and a subscriber just completes.
        return Observable.Create<EmitterHealth>(o => { return (m_healthSubject ?? Observable.Empty<EmitterHealth>()).Subscribe(o); });
    }

    #endregion

    #region methods

    private void Start()
    {
        // A null subject means no loop is running, so only one loop is ever started.
        if (m_healthSubject == null)
        {
            m_healthSubject = new Subject<EmitterHealth>();
            // The continuation clears the subject however the task ended, so from then on Connect
            // gives an empty sequence.
            m_emitterTask = Task.Run(() => SendPackets(m_cancellationTokenSource.Token), m_cancellationTokenSource.Token)
                .ContinueWith(task => m_healthSubject = null);
        }
    }

    #endregion

    #region IPacketEmitter

    /// <summary>
    /// Queued items are sent once each, in arrival order.
    /// </summary>
    public void AddQueue<TPayload>(UdpPacketSignature signature, TPayload payload)
        where TPayload : class
    {
        m_packetEmitterQueueItems.Enqueue(new PacketEmitterQueueItem()
            {Signature = signature, Payload = payload});
    }


    /// <summary>
    /// If the id is already present, the existing item is kept and the new one is ignored. The id
    /// is returned either way.
    /// </summary>
    public Guid AddRepeated<TPayload>(Guid id, TimeSpan interval, UdpPacketSignature signature, TPayload payload)
        where TPayload : class
    {
        m_packetEmitterRepeatedItems.TryAdd(id,
            new PacketEmitterRepeatedItem(new PacketEmitterQueueItem()
                    {Signature = signature, Payload = payload},
                interval));
        return id;
    }

    public void RemoveRepeated(Guid id)
    {
        m_packetEmitterRepeatedItems.TryRemove(id, out _);
    }

    public void ClearRepeated()
    {
        m_packetEmitterRepeatedItems.Clear();
    }

    #endregion

    #region private methods

    private void Stop(CancellationToken cancellationToken)
    {
        // A second call finds the token already cancelled and does nothing.
        if (!cancellationToken.IsCancellationRequested)
        {
            m_cancellationTokenSource.Cancel();
            m_emitterTask.Wait(1000);
        }
    }

    /// <summary>
    /// The packet is serialized as JSON, encoded as ASCII (the listener decodes it the same way),
    /// gzip-compressed and sent as one datagram.
    /// </summary>
    private async Task SendDataAsync(UdpPacketSignature signature, object payload)
    {
        var message = JsonSerializer.Serialize(new UdpPacket(signature, m_options.TerminalName, payload));
        using (var ms = new MemoryStream())
        {
            // leaveOpen keeps the MemoryStream usable, and the gzip stream must be disposed before
            // ToArray so its final block is written.
            using (var gzipStream = new System.IO.Compression.GZipStream(ms,
                       System.IO.Compression.CompressionMode.Compress, true))
            {
                gzipStream.Write(Encoding.ASCII.GetBytes(message));
            }

            await m_udpClientShared.SendAsync(ms.ToArray(), (int) ms.Length, m_multicastEndPoint);
        }
    }

    /// <summary>
    /// Each pass sends up to 25 queued items, then every repeated item that is due, then reports
    /// health and pauses 10 ms. Cancellation is only checked at the top of a pass, so a pass in
    /// progress finishes its sends first.
    /// </summary>
    private async Task SendPackets(CancellationToken cancellationToken)
    {
        try
        {
            while (!cancellationToken.IsCancellationRequested)
            {
                // One health event per pass, and "Healthy" only when no send in that pass failed.
                bool healthy = true;

                //Send next queueitems first
                for (int idx = 0;
                     idx < 25 && m_packetEmitterQueueItems.TryDequeue(out var queueItem);
                     idx++)
                {
                    try
                    {
                        await SendDataAsync(queueItem.Signature, queueItem.Payload);
                    }
                    catch (Exception e)
                    {
                        var message = $"Error multicast send queueItem: {queueItem}";
                        m_healthSubject.OnNext(new EmitterHealth(false, message, e));
                        healthy = false;
                    }
                }

                //Then send repeated queueitems
                // Values is a snapshot of the items, so one removed meanwhile is still at hand.
                foreach (var item in m_packetEmitterRepeatedItems.Values)
                {
                    if (item.NeedSending)
                    {
                        // The time is taken before sending, so the interval counts from the start
                        // of the send. Sent is recorded even when the send failed, so a failing
                        // item waits a full interval instead of retrying every pass.
                        var sent = DateTime.UtcNow;
                        try
                        {
                            await SendDataAsync(item.QueueItem.Signature, item.QueueItem.Payload);
                        }
                        catch (Exception e)
                        {
                            var message = $"Error multicast send repeatedItem: {item}";
                            m_healthSubject.OnNext(new EmitterHealth(false, message, e));
                            healthy = false;
                        }

                        item.Sent(sent);
                    }
                }

                if (healthy)
                {
                    m_healthSubject.OnNext(new EmitterHealth(true, "Healthy", null));
                }

                await Task.Delay(10);
            }
        }
        catch (Exception e)
        {
            // An exception outside the per-item catches ends the loop: subscribers get OnError and
            // the task faults. A cancelled loop ends with OnCompleted instead.
            m_healthSubject.OnError(e);
            throw;
        }

        m_healthSubject.OnCompleted();
    }

    #endregion
}
