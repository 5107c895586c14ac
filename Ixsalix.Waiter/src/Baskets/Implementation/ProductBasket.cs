/*
 * Keeps the order being taken: the selected table raises change notifications, and the lines live
 * in a DynamicData cache keyed by product Id.
 */
using DynamicData;
using ReactiveUI;
using Ixsalix.Waiter.Models;

namespace Ixsalix.Waiter.Baskets.Implementation;

public sealed class ProductBasket : ReactiveObject, IProductBasket
{
    private TableModel m_tableModel;

    public TableModel TableModel
    {
        get => m_tableModel;
        set => this.RaiseAndSetIfChanged(ref m_tableModel, value);
    }

    public SourceCache<ProductInBasketModel, Guid> ItemCache { get; } = new(i => i.Id);

    public void AddOrUpdate(Guid id, string name, double unitPrice, int amount, int transactionType)
    {
        var line = ItemCache.Lookup(id);
        // Replaces the whole line, so name, price and type come from this call while amounts add
        // up: 2 already in plus 3 gives 5.
        ItemCache.AddOrUpdate(new ProductInBasketModel
        {
            Id = id,
            Name = name,
            UnitPrice = unitPrice,
            Amount = (line.HasValue ? line.Value.Amount : 0) + amount,
            TransactionType = transactionType
        });
    }

    public void Clear() => ItemCache.Clear();
}
