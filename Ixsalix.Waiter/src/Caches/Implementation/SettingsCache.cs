/*
 * Every setting row is read from the database context as a SettingModel, and the base cache keys
 * these entries by Key.
 */
using Ixsalix.Waiter.Models;
using Ixsalix.Waiter.WaiterDb;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using Talrora.Mvvm;

namespace Ixsalix.Waiter.Caches.Implementation;

public sealed class SettingsCache: DynamicCacheBase<SettingModel, string>, ISettingsCache
{
    private readonly IWaiterDbContext m_waiterDbContext;

    public SettingsCache(IWaiterDbContext waiterDbContext, ILogger<SettingsCache> logger) : base(k => k.Key, logger)
    {
        m_waiterDbContext = waiterDbContext;
    }

    protected override async Task<IEnumerable<SettingModel>> RequestDataAsync(CancellationToken cancellationToken)
    {
        // Entity Framework Core turns the Select into the query, so only Key, Value and ValueType
        // are read from the table.
        return await m_waiterDbContext.Settings.Select(s => new SettingModel
        {
            Key = s.Key,
            Value = s.Value,
            ValueType = s.ValueType
        }).ToListAsync();
    }
}
