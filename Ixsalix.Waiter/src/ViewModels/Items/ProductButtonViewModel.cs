/*
 * Holds one shift product as shown on an order button: its identity, category, caption and price,
 * and the colours already converted from the cache's strings. CustomerOrderViewModel fills it, and
 * its Id is the argument that AddProductToBasketCommand receives.
 */
using Microsoft.Maui.Graphics;

using System;

using Talrora.Mvvm;

namespace Ixsalix.Waiter.ViewModels.Items;

public sealed class ProductButtonViewModel : ExtendedReactiveObject
{
    public Guid Id
    {
        get => GetOrDefault<Guid>();
        set => RaiseAndSetIfChanged(value);
    }

    public string Category
    {
        get => GetOrDefault<string>();
        set => RaiseAndSetIfChanged(value);
    }

    public string Caption
    {
        get => GetOrDefault<string>();
        set => RaiseAndSetIfChanged(value);
    }

    public double Price
    {
        get => GetOrDefault<double>();
        set => RaiseAndSetIfChanged(value);
    }

    public Color BackgroundColor
    {
        get => GetOrDefault<Color>();
        set => RaiseAndSetIfChanged(value);
    }

    public Color ForegroundColor
    {
        get => GetOrDefault<Color>();
        set => RaiseAndSetIfChanged(value);
    }
}
