/*
 * Bindable form of one stored setting, holding its id, its key, its value as text and a text
 * naming the value's type.
 */
using ReactiveUI;

using System;

using Ixsalix.Waiter.Models;

namespace Ixsalix.Waiter.ViewModels.Items;

public sealed class SettingViewModel : MauiReactiveObject
{
    public Guid Id
    {
        get => GetOrDefault<Guid>();
        set => RaiseAndSetIfChanged(value);
    }

    public string Key
    {
        get => GetOrDefault<string>();
        set => RaiseAndSetIfChanged(value);
    }

    public string Value
    {
        get => GetOrDefault<string>();
        set => RaiseAndSetIfChanged(value);
    }

    public string ValueType
    {
        get => GetOrDefault<string>();
        set => RaiseAndSetIfChanged(value);
    }
}
