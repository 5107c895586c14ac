/*
 * Tables are fetched from the host API's domain data client. Only enabled ones are kept and mapped
 * to TableModel entries, which the base cache keys by Id. A failed request returns null instead of
 * throwing.
 */
using Ixsalix.Waiter.Models;
using Microsoft.Extensions.Logging;
using Talrora.Mvvm;
using Talrora.Shop.HostApiClient.v1;

namespace Ixsalix.Waiter.Caches.Implementation;

public sealed class TableCache : DynamicCacheBase<TableModel, Guid>, ITableCache
{
    private readonly IDomainDataClient m_domainDataClient;
    private readonly ILogger<TableCache> m_logger;

    public TableCache(IDomainDataClient domainDataClient, ILogger<TableCache> logger) : base(p => p.Id, logger)
    {
        m_domainDataClient = domainDataClient;
        m_logger = logger;
    }

    protected override async Task<IEnumerable<TableModel>> RequestDataAsync(CancellationToken cancellationToken)
    {
        // Any exception from the call or from reading Result becomes a null result without a log
        // entry.
        try
        {
            // Filtering and mapping are deferred until the returned sequence is enumerated.
            var tables = (await m_domainDataClient.GetTablesAsync("")).Result
                .Where(p => p.Enabled)
                .Select(p => new TableModel
                {
                    Id = p.Id,
                    Name = p.Name,
                    Code = p.Code,
                    Weight = p.Weight
                });

            return tables;
        }
        catch (Exception)
        {
            // Be silent on its special case
            return await Task.FromResult<IEnumerable<TableModel>?>(result: null);
        }
    }
}
