/*
 * Settings rows in a dynamic cache keyed by string; no extra members.
 */
using Ixsalix.Waiter.Models;
using Talrora.Mvvm;

namespace Ixsalix.Waiter.Caches;

public interface ISettingsCache : IDynamicCacheBase<SettingModel, string>
{
}
