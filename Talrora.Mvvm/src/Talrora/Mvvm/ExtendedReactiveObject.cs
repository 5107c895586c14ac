/*
 * A ReactiveUI view model base that keeps property values in a concurrent dictionary keyed by the
 * caller's member name. It raises changing and changed notifications only when a value actually
 * differs, and frees registered disposables on dispose.
 */
using System;
using System.Collections.Concurrent;
using System.Reactive.Disposables;
using System.Runtime.CompilerServices;
using ReactiveUI;

namespace Talrora.Mvvm
{
    public class ExtendedReactiveObject : ReactiveObject, IActivatableViewModel, IDisposable
    {
        protected readonly CompositeDisposable ObjectDisposables = new();

        private readonly ConcurrentDictionary<string, object> m_propertyBag = new();

        ViewModelActivator IActivatableViewModel.Activator { get; } = new ViewModelActivator();

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~ExtendedReactiveObject()
        {
            Dispose(false);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                ObjectDisposables.Dispose();
            }
        }

        protected T GetOrDefault<T>(T defaultValue = default, [CallerMemberName] string name = null)
        {
            // The first read stores the default, so later reads return that value until it is set.
            return (T)m_propertyBag.GetOrAdd(name, _ => defaultValue);
        }

        protected void RaiseAndSetIfChanged(object value, [CallerMemberName] string name = null)
        {
            SetValueIfChanged(name, value);
        }

        private void SetValueIfChanged(string name, object newValue)
        {
            // A key that is missing yields null, so setting null on an unread property raises
            // nothing.
            m_propertyBag.TryGetValue(name, out var oldValue);
            if (Equals(oldValue, newValue))
            {
                return;
            }

            // Changing is raised before the store, so handlers still read the old value; changed
            // is raised after it.
            this.RaisePropertyChanging(name);

            m_propertyBag.AddOrUpdate(name, newValue, (_, __) => newValue);

            this.RaisePropertyChanged(name);
        }
    }
}
