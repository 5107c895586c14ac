/*
 * Buffers packets of chosen signatures from a packet listener and hands them one at a time to a
 * caller-supplied handler. Start subscribes to the filtered listener, which enqueues each packet,
 * and runs a background loop that drains the queue and awaits the handler for each packet in turn.
 * Between drains the loop sleeps up to 100 ms, or less if cancelled or signalled. Dispose stops
 * the loop and then releases the subscription.
 */
using System.Collections.Concurrent;
using System.Reactive.Disposables;
using Microsoft.Extensions.Logging;
using Talrora.Shop.Udp;

namespace Talrora.Shop;

public class UdpCache : IUdpCache
{
    /// <summary>
    /// Milliseconds the loop waits after emptying the queue before it checks again.
    /// </summary>
    private const int WaitBetweenRuns = 100;
    /// <summary>
    /// Only a logging threshold: packets past it are still queued, and each new arrival while over
    /// it logs again, e.g. at 10001 queued items.
    /// </summary>
    private const int MaxQueueSize = 10000;

    private readonly CompositeDisposable m_compositeDisposable;
    private readonly IPacketListener m_udpListener;
    private readonly ConcurrentQueue<UdpPacket> m_queue;
    private readonly ILogger<UdpCache> m_logger;
    private readonly AutoResetEvent m_waitNextRunEvent;
    private readonly CancellationTokenSource m_cancellationTokenSource;

    private UdpPacketSignature[] m_packetSignatures;
    private Task m_retrieveTask;


    public UdpCache(IPacketListener udpListener, ILogger<UdpCache> logger)
    {
        m_compositeDisposable = new CompositeDisposable();
        m_logger = logger;
        m_udpListener = udpListener;
        m_queue = new ConcurrentQueue<UdpPacket>();
        m_cancellationTokenSource = new CancellationTokenSource();
        m_waitNextRunEvent = new AutoResetEvent(false);
    }

    ~UdpCache()
    {
        Dispose(false);
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }


    /// <summary>
    /// Cancelling and then setting the event wakes the loop at once instead of after its 100 ms
    /// wait; it waits at most MaxQueueSize milliseconds. A packet dequeued just as cancellation is
    /// seen is dropped.
    /// </summary>
    private void Dispose(bool disposing)
    {
        m_logger.LogInformation($"{nameof(UdpCache)}.{nameof(Dispose)}()");
        m_cancellationTokenSource.Cancel();
        m_waitNextRunEvent.Set();
        m_retrieveTask?.Wait(MaxQueueSize);
        m_compositeDisposable.Dispose();
        m_compositeDisposable.Clear();
    }

    public void Start(Func<UdpPacket, Task> processPacket, params UdpPacketSignature[] packetSignatures)
    {
        m_packetSignatures = packetSignatures;
        m_udpListener
            .Connect(packetSignatures)
            .Subscribe(s =>
            {
                m_queue.Enqueue(s);
                if (m_queue.Count > MaxQueueSize)
                {
                    var signature = string.Join(", ", m_packetSignatures.Select(o => o.ToString()));
                    m_logger.LogError($"Maximum udpcache queue size [{MaxQueueSize}] reached, ({signature})");
                }
            })
            .DisposeWith(m_compositeDisposable);


        // StartNew with an async lambda yields a Task<Task>; Unwrap makes m_retrieveTask finish
        // only when the loop itself ends, so Dispose's wait covers the whole loop.
        m_retrieveTask = Task.Factory.StartNew(async () =>
        {
            while (!m_cancellationTokenSource.Token.IsCancellationRequested)
            {
                while (m_queue.TryDequeue(out var packet))
                {
                    if (m_cancellationTokenSource.Token.IsCancellationRequested)
                    {
                        break;
                    }

                    try
                    {
                        await processPacket(packet);
                    }
                    catch (Exception ex)
                    {
                        // One failing packet is logged and the loop goes on with the next.
                        m_logger.LogError(ex, $"Processing packet {packet.Signature} failed: {ex.Message}");
                    }
                }

                WaitHandle.WaitAny(new WaitHandle[] {m_cancellationTokenSource.Token.WaitHandle, m_waitNextRunEvent},
                    WaitBetweenRuns);
            }
        }).Unwrap();
    }
}
