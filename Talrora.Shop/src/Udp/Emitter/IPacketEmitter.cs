/*
 * Queues payloads by signature, either once or repeated at an interval under an id; Connect
 * streams EmitterHealth reports.
 */
namespace Talrora.Shop.Udp.Emitter;

public interface IPacketEmitter : IDisposable
{
    IObservable<EmitterHealth> Connect();

    void AddQueue<TPayload>(UdpPacketSignature signature, TPayload payload) where TPayload : class;

    Guid AddRepeated<TPayload>(Guid id, TimeSpan interval, UdpPacketSignature signature, TPayload payload) where TPayload : class;

    void RemoveRepeated(Guid id);

    void ClearRepeated();
}
