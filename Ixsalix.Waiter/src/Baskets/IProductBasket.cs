using DynamicData;
using Ixsalix.Waiter.Models;

namespace Ixsalix.Waiter.Baskets;

/// <summary>
/// The order being taken: its table and its lines, one per product.
/// </summary>
public interface IProductBasket
{
    TableModel TableModel { get; set; }

    SourceCache<ProductInBasketModel, Guid> ItemCache { get; }

    /// <summary>
    /// Adds a line for the product, or raises the amount of its line.
    /// </summary>
    void AddOrUpdate(Guid id, string name, double unitPrice, int amount, int transactionType);

    void Clear();
}
