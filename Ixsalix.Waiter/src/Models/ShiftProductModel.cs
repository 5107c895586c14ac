namespace Ixsalix.Waiter.Models;

/// <summary>
/// A product of the current stock shift, as the order page shows it; the colours are colour names or codes.
/// </summary>
public sealed class ShiftProductModel
{
    public Guid Id { get; set; }
    public string Name { get; set; }
    public string Category { get; set; }
    public double Price { get; set; }
    public string ForegroundColor { get; set; }
    public string BackgroundColor { get; set; }
}
