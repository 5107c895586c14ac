/*
 * Checks that ExtendedReactiveObject and ReactivePropertyBag both raise PropertyChanging before a
 * new value is stored and PropertyChanged after, and raise neither for an equal value. Both use
 * the same helper on a Name property that reads "none" until set.
 */
using System.ComponentModel;
using Talrora.Mvvm;

namespace Talrora.Mvvm.Tests;

public class ReactiveObjectTests
{
    private sealed class Extended : ExtendedReactiveObject
    {
        public string Name { get => GetOrDefault("none"); set => RaiseAndSetIfChanged(value); }
    }

    private sealed class Bag : ReactivePropertyBag
    {
        public string Name { get => GetOrDefault("none"); set => RaiseAndSetIfChanged(value); }
    }

    /// <summary>
    /// The handlers read the property as each event fires, so the changing entry sees the old value
    /// and the changed entry the new one; the second equal write must add nothing, which leaves
    /// exactly two entries.
    /// </summary>
    private static void RaisesChangingBeforeAndChangedAfterTheStore<T>(T source, Func<T, string> read, Action<T, string> write)
        where T : INotifyPropertyChanged, INotifyPropertyChanging
    {
        var seen = new List<string>();
        source.PropertyChanging += (_, e) => seen.Add($"changing {e.PropertyName} from {read(source)}");
        source.PropertyChanged += (_, e) => seen.Add($"changed {e.PropertyName} to {read(source)}");

        Assert.Equal("none", read(source));
        write(source, "cola");
        write(source, "cola");

        Assert.Equal(new[] { "changing Name from none", "changed Name to cola" }, seen);
    }

    [Fact]
    public void ExtendedReactiveObject_raises_around_the_store_and_not_for_an_equal_value() =>
        RaisesChangingBeforeAndChangedAfterTheStore(new Extended(), s => s.Name, (s, v) => s.Name = v);

    [Fact]
    public void ReactivePropertyBag_raises_around_the_store_and_not_for_an_equal_value() =>
        RaisesChangingBeforeAndChangedAfterTheStore(new Bag(), s => s.Name, (s, v) => s.Name = v);
}
