/*
 * Receives multicast UDP datagrams and republishes them as deserialized packets to observers. The
 * constructor binds a shared UDP client to the configured port and multicast group, then starts a
 * background listener. Each datagram's bytes are gzip-decompressed, ASCII-decoded and
 * JSON-deserialized into a UdpPacket, which is pushed to one shared subject. Connect hands out
 * observables over that subject, either unfiltered or limited to chosen signatures. Dispose
 * cancels the listener's token and waits briefly for its task.
 */
using System.Net;
using System.Net.Sockets;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Text;
using System.Text.Json;
using Talrora.Net.Udp;

namespace Talrora.Shop.Udp.Listener;

public class PacketListener : IPacketListener
{
    #region private declarations

    private CancellationTokenSource m_cancellationTokenSource;
    private UdpListener m_udpListener;
    private Task m_udpListenerTask;
    private bool disposedValue;
    private readonly Subject<UdpPacket> m_packetSubject;
    private readonly UdpOptions m_options;

    #endregion

    #region constructor

    public PacketListener(UdpOptions options, string localIpv4Address = null)
    {
        m_udpListener = null;
        m_options = options;
        m_cancellationTokenSource = new CancellationTokenSource();
        m_packetSubject = new Subject<UdpPacket>();
        // The shared client is bound to the configured port, and to localIpv4Address when one is
        // given; the group is then joined on the address of the socket's own local endpoint.
        var client = new UdpClientShared(m_options.Port, localIpv4Address);
        client.JoinMulticastGroup(
            IPAddress.Parse(m_options.Ipv4Address),
            ((IPEndPoint) client.Client.LocalEndPoint).Address
        );
        m_udpListener = new UdpListener(client);
        Start();
    }

    #endregion

    #region IPacketListener

    /// <summary>
    /// disposedValue makes repeated calls do nothing, and Stop is skipped once the token is already
    /// cancelled.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
        if (!disposedValue)
        {
            Stop(m_cancellationTokenSource.Token);
            disposedValue = true;
        }
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    public IObservable<UdpPacket> Connect()
    {
        return Observable.Create<UdpPacket>(o => { return m_packetSubject.Subscribe(o); });
    }

    /// <summary>
    /// A packet passes only if its Signature equals one of the given signatures, so an empty array
    /// lets no packet through.
    /// </summary>
    public IObservable<UdpPacket> Connect(params UdpPacketSignature[] signatures)
    {
        return Observable.Create<UdpPacket>(o =>
        {
            return m_packetSubject
                .Where(p => signatures.Any(s => s == p.Signature))
                .Subscribe(o);
        });
    }

    #endregion

    #region private methods

    private void Stop(CancellationToken cancellationToken)
    {
        if (!cancellationToken.IsCancellationRequested)
        {
            m_cancellationTokenSource.Cancel();
            m_udpListenerTask.Wait(1000);
        }
    }

    private void Start()
    {
        // The listener's observable subscription is not stored; it ends only through the
        // cancellation token passed to Start.
        m_udpListenerTask = Task.Run(() =>
        {
            m_udpListener.Start(m_cancellationTokenSource.Token)
                .Subscribe(d =>
                {
                    UdpPacket? packet;
                    try
                    {
                        using (var ms = new MemoryStream(d.Data))
                        using (var dataMs = new MemoryStream())
                        {
                            // leaveOpen is true because ms has its own using block, and the gzip
                            // stream is closed before dataMs is read.
                            using (var gzip = new System.IO.Compression.GZipStream(ms,
                                       System.IO.Compression.CompressionMode.Decompress, true))
                            {
                                gzip.CopyTo(dataMs);
                            }

                            // Deserialize can return null, for example for a JSON null literal,
                            // and that null is still passed to observers.
                            packet = JsonSerializer.Deserialize<UdpPacket?>(Encoding.ASCII.GetString(dataMs.ToArray()));
                        }
                    }
                    catch (Exception e) when (e is InvalidDataException || e is JsonException)
                    {
                        // A datagram that is not gzip-compressed JSON is dropped, and listening goes on.
                        return;
                    }

                    m_packetSubject.OnNext(packet);
                });
        });
    }

    #endregion
}
