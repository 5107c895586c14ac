/*
 * Machine-status UDP packets are collected into a queue and turned into machine node entries on
 * each refresh of the base cache, which keys them by MachineName. Start subscribes to the packet
 * listener once, and the subscription is disposed together with the base class's disposables. The
 * listener callback and RequestDataAsync share the concurrent queue: the callback only enqueues,
 * and each refresh drains it. The refresh interval is set to 100 ms.
 */
using System.Collections.Concurrent;
using System.Reactive.Disposables;
using Ixsalix.Waiter.Models;
using Microsoft.Extensions.Logging;
using Talrora.Mvvm;
using Talrora.Shop.Udp;

namespace Ixsalix.Waiter.Caches.Implementation;

public sealed class MachineNodeCache: DynamicCacheBase<MachineNodeModel, string>, IMachineNodeCache
{
    /// <summary>
    /// Reaching this size only logs an error; the packet has already been enqueued.
    /// </summary>
    private const int MaxQueueSize = 10000;
    private readonly ILogger<MachineNodeCache> m_logger;
    private readonly ConcurrentQueue<UdpPacket> m_queue;
    private readonly IPacketListener m_packetListener;

    public MachineNodeCache(IPacketListener packetListener, ILogger<MachineNodeCache> logger) : base(k => k.MachineName, logger)
    {
        RefreshIntervalMilliseconds = 100;
        m_queue = new ConcurrentQueue<UdpPacket>();
        m_logger = logger;
        m_packetListener = packetListener;
    }

    public new IDisposable Start()
    {
        // Started is read before base.Start() changes it, so only the first call subscribes and
        // later calls cannot add a second subscription that would enqueue every packet twice.
        var firstStart = !Started;
        var retVal = base.Start();

        if (firstStart)
        {
            m_packetListener.Connect(UdpPacketSignature.MachineStatus)
                .Subscribe(s =>
                {
                    m_queue.Enqueue(s);
                    // Checked after every enqueue, so while the queue stays above the limit each
                    // new packet logs again.
                    if (m_queue.Count > MaxQueueSize)
                    {
                        m_logger.LogError($"Maximum udpcache queue size [{MaxQueueSize}] reached, ({UdpPacketSignature.MachineStatus})");
                    }
                })
                .DisposeWith(m_disposables);
        }

        return retVal;
    }

    protected override async Task<IEnumerable<MachineNodeModel>> RequestDataAsync(CancellationToken cancellationToken)
    {
        var nodes = new List<MachineNodeModel>();

        // Each refresh empties the queue, so a node appears in the result only if a packet for it
        // arrived since the last refresh. Cancellation is checked before a packet is taken, so
        // none is lost.
        while (!cancellationToken.IsCancellationRequested && m_queue.TryDequeue(out var packetModel))
        {
            try
            {
                MachineNodeModel[] backendNodes = packetModel.GetPayload<MachineNodeModel[]>();
                foreach (var node in backendNodes)
                {
                    // Nodes are merged by Name within one refresh, so the latest packet wins: two
                    // packets naming "A" with different Ipv4 values give one node with the second
                    // address.
                    var existingNode = nodes.FirstOrDefault(n => n.Name == node.Name);

                    if (existingNode != null)
                    {
                        existingNode.Ipv4 = node.Ipv4;
                        existingNode.Name = node.Name;
                        existingNode.MachineName = node.MachineName;
                        // The heartbeat time is that of the refresh that read the packet, not of
                        // its arrival.
                        existingNode.LastHeartBeat = DateTime.UtcNow;
                    }
                    else
                    {
                        // A new model is built, so the payload objects are not kept.
                        nodes.Add(new MachineNodeModel
                        {
                            Ipv4 = node.Ipv4,
                            Name = node.Name,
                            MachineName = node.MachineName,
                            LastHeartBeat = DateTime.UtcNow
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                // A bad packet is skipped and the loop goes on; nodes merged before the failure
                // stay in the result.
                m_logger.LogError(ex, $"Reading machine nodes from a packet of {packetModel.TerminalName} failed: {ex.Message}");
            }
        }

        return await Task.FromResult(nodes);
    }
}
