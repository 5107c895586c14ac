/*
 * A table an order is taken for, as the basket and table cache hold it.
 */
namespace Ixsalix.Waiter.Models;

public sealed class TableModel
{
    public Guid Id { get; set; }
    public string Name { get; set; }
    public string Code { get; set; }
    public int Weight { get; set; }
}
