/*
 * Display copy of one table from the table cache, made by TableSelectViewModel. Its Id is the
 * value SelectTableCommand receives to look the table up again.
 */
using Talrora.Mvvm;

namespace Ixsalix.Waiter.ViewModels.Items;

public sealed class TableViewModel : ExtendedReactiveObject
{
    public Guid Id
    {
        get => GetOrDefault<Guid>();
        set => RaiseAndSetIfChanged(value);
    }

    public string Code
    {
        get => GetOrDefault<string>();
        set => RaiseAndSetIfChanged(value);
    }

    public string Name
    {
        get => GetOrDefault<string>();
        set => RaiseAndSetIfChanged(value);
    }

    public int Weight
    {
        get => GetOrDefault<int>();
        set => RaiseAndSetIfChanged(value);
    }
}
