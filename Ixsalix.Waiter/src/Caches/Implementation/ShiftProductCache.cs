/*
 * Products of the current stock shift are fetched from the host API. Only those with a Percentage
 * of 0 are kept and mapped to ShiftProductModel entries, which the base cache keys by Id. If the
 * request fails, null is returned instead of an exception.
 */
using Ixsalix.Waiter.Models;
using Microsoft.Extensions.Logging;
using Talrora.Mvvm;
using Talrora.Shop.HostApiClient.v1;

namespace Ixsalix.Waiter.Caches.Implementation;

public sealed class ShiftProductCache : DynamicCacheBase<ShiftProductModel, Guid>, IShiftProductCache
{
    private readonly IShiftProductsClient m_shiftProductsClient;
    private readonly ILogger<ShiftProductCache> m_logger;

    public ShiftProductCache(IShiftProductsClient shiftProductsClient, ILogger<ShiftProductCache> logger) : base(p => p.Id, logger)
    {
        m_shiftProductsClient = shiftProductsClient;
        m_logger = logger;
    }

    protected override async Task<IEnumerable<ShiftProductModel>> RequestDataAsync(CancellationToken cancellationToken)
    {
        // Any exception from the request or from reading Result gives null rather than an empty
        // list, and it is not logged.
        try
        {
            // Where and Select are deferred, so the filtering and mapping run only when the caller
            // enumerates the returned sequence, after this method has returned.
            var products = (await m_shiftProductsClient.GetProductsFromCurrentStockshiftAsync("")).Result
                .Where(p => p.Percentage == 0)
                .Select(p => new ShiftProductModel
                {
                    Id = p.Id,
                    Name = p.Name,
                    Category = p.CategoryName,
                    Price = p.Price,
                    ForegroundColor = p.ForeColorName,
                    BackgroundColor = p.BackColorName,
                });

            return products;
        }
        catch (Exception)
        {
            // Be silent on its special case
            return await Task.FromResult<IEnumerable<ShiftProductModel>?>(result: null);
        }
    }
}
