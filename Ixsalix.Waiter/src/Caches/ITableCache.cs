/*
 * Tables in a dynamic cache keyed by Guid; no extra members.
 */
using Ixsalix.Waiter.Models;
using Talrora.Mvvm;

namespace Ixsalix.Waiter.Caches;

public interface ITableCache : IDynamicCacheBase<TableModel, Guid>
{
}
