/*
 * Gives view models a thread-safe property store keyed by the caller's member name, raising
 * PropertyChanged only when a stored value changes, and a CompositeDisposable released by Dispose.
 */
using System;
using System.Linq;
using System.Collections.Concurrent;
using System.Reactive.Disposables;

using ReactiveUI;
using Telerik.Maui.Controls;

namespace Ixsalix.Waiter;

// MauiReactiveObject implements the primitives required for ViewModels:
// INotifyPropertyChanged by extending NotifyPropertyChangedBase from UI.for.Maui
// IActivatableViewModel for ReactiveUI activation.

public class MauiReactiveObject : NotifyPropertyChangedBase, IActivatableViewModel, IDisposable
{
    ViewModelActivator IActivatableViewModel.Activator { get; } = new ViewModelActivator();

    // Disposable Support

    protected readonly CompositeDisposable ObjectDisposables = new CompositeDisposable();

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    ~MauiReactiveObject()
    {
        // Passes false, so ObjectDisposables is left alone during finalization.
        Dispose(false);
    }

    protected virtual void Dispose(bool disposing)
    {
        if (disposing)
        {
            ObjectDisposables.Dispose();
        }
    }

    // Property Support

    private readonly ConcurrentDictionary<string, object?> m_propertyBag = new();

    protected T? GetOrDefault<T>(T? defaultValue = default, [System.Runtime.CompilerServices.CallerMemberName] string? name = null)
    {
        // The first read stores defaultValue, so later reads ignore their own default; the cast
        // throws if the stored value is not a T.
        return (T?) m_propertyBag.GetOrAdd(name!, _ => defaultValue);
    }

    protected void RaiseAndSetIfChanged(object? value, [System.Runtime.CompilerServices.CallerMemberName] string? name = null)
    {
        SetValueIfChanged(name, value);
    }

    private void SetValueIfChanged(string? name, object? newValue)
    {
        m_propertyBag.TryGetValue(name!, out var existingValue);
        // A missing key reads as null, so setting null on a never-set property raises no event.
        if (Equals(existingValue, newValue))
        {
            return;
        }

        m_propertyBag.AddOrUpdate(name!, _ => newValue, (_, __) => newValue);

        // Raised after the update so handlers see the new value.
        OnPropertyChanged(name);
    }
}
