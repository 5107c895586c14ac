using Ixsalix.Waiter.Models;
using Talrora.Mvvm;

namespace Ixsalix.Waiter.Caches;

/// <summary>
/// Machine nodes keyed by MachineName. The implementation lists this interface itself, so a Start
/// called through it reaches the implementation's own Start, which also subscribes to the packets.
/// </summary>
public interface IMachineNodeCache : IDynamicCacheBase<MachineNodeModel, string>
{
}
