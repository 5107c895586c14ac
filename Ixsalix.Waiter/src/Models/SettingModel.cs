namespace Ixsalix.Waiter.Models;

/// <summary>
/// One row of the local settings table, keyed by Key.
/// </summary>
public sealed class SettingModel
{
    public string Key { get; set; }
    public string Value { get; set; }
    public string ValueType { get; set; }
}
