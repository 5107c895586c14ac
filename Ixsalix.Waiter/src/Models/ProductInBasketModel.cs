namespace Ixsalix.Waiter.Models;

/// <summary>
/// One basket line, keyed by the product's Id.
/// </summary>
public sealed class ProductInBasketModel
{
    public Guid Id { get; set; }
    public string Name { get; set; }
    public double UnitPrice { get; set; }
    public int Amount { get; set; }
    public int TransactionType { get; set; }
}
