/*
 * Implements the same name-keyed property store as ExtendedReactiveObject, but without ReactiveUI,
 * raising the INotifyPropertyChanging and INotifyPropertyChanged events directly. Values live in a
 * concurrent dictionary keyed by the caller's member name, and disposables added to
 * ObjectDisposables are released on dispose.
 */
using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Reactive.Disposables;
using System.Runtime.CompilerServices;

namespace Talrora.Mvvm
{
    public class ReactivePropertyBag : INotifyPropertyChanged, INotifyPropertyChanging, IDisposable
    {
        public event PropertyChangedEventHandler? PropertyChanged;

        public event PropertyChangingEventHandler? PropertyChanging;

        private readonly ConcurrentDictionary<string, object> m_propertyBag = new();

        protected readonly CompositeDisposable ObjectDisposables = new();

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~ReactivePropertyBag()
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
            // The default is stored on first read and is not passed through the change events.
            return (T)m_propertyBag.GetOrAdd(name, _ => defaultValue);
        }

        protected void RaiseAndSetIfChanged(object value, [CallerMemberName] string name = null)
        {
            SetValueIfChanged(name, value);
        }

        private void SetValueIfChanged(string name, object newValue)
        {
            // A missing key yields null, so storing null on an unset property fires no events.
            m_propertyBag.TryGetValue(name, out var oldValue);
            if (Equals(oldValue, newValue))
            {
                return;
            }

            // Subscribers are told before the dictionary changes, so a getter called inside the
            // changing handler still returns the old value.
            PropertyChanging?.Invoke(this, new PropertyChangingEventArgs(name));

            m_propertyBag.AddOrUpdate(name, newValue, (_, __) => newValue);

            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
