/*
 * Holds one basket line for display, copied from the basket cache by CustomerOrderViewModel.
 */
using Talrora.Mvvm;
using Talrora.Shop;

using Ixsalix.Waiter.Models;

namespace Ixsalix.Waiter.ViewModels.Items;

public sealed class ProductInBasketViewModel : ExtendedReactiveObject
{
    public Guid Id
    {
        get => GetOrDefault<Guid>();
        set => RaiseAndSetIfChanged(value);
    }

    public string Caption
    {
        get => GetOrDefault<string>();
        set => RaiseAndSetIfChanged(value);
    }

    public double UnitPrice
    {
        get => GetOrDefault<double>();
        set => RaiseAndSetIfChanged(value);
    }

    public int Amount
    {
        get => GetOrDefault<int>();
        set => RaiseAndSetIfChanged(value);
    }

    public int TransactionType
    {
        get => GetOrDefault<int>();
        set => RaiseAndSetIfChanged(value);
    }

    /// <summary>
    /// Gives the line total with two decimals in the current culture, computed on each read. For
    /// example, UnitPrice 2.5 and Amount 3 give "7.50".
    /// </summary>
    public string Price => $"{UnitPrice * Amount:F2}";
}
