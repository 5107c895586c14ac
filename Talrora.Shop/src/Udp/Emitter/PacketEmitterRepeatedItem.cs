namespace Talrora.Shop.Udp.Emitter;

/// <summary>
/// A packet sent again each time its interval has passed since it was last sent.
/// </summary>
public class PacketEmitterRepeatedItem
{
    private DateTime m_lastSent = DateTime.MinValue;

    public PacketEmitterRepeatedItem(PacketEmitterQueueItem queueItem, TimeSpan interval)
    {
        QueueItem = queueItem;
        Interval = interval;
    }

    public PacketEmitterQueueItem QueueItem { get; }
    public TimeSpan Interval { get; }

    public bool NeedSending => DateTime.UtcNow - m_lastSent >= Interval;

    public void Sent(DateTime sent) => m_lastSent = sent;

    public override string ToString() => $"{QueueItem} every {Interval}";
}
