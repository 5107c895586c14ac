// Stand-in for ReactiveUI.Maui (not served by the NuGet registry here): only the members this app uses.

using System.Reactive.Linq;

namespace ReactiveUI.Maui;

/// <summary>
/// Found by ReactiveUI's start-up by this type and assembly name, and registers the page
/// activation fetcher, so WhenActivated works without the app registering anything.
/// </summary>
public class Registrations : IWantsToRegisterStuff
{
    public void Register(Action<Func<object>, Type> registerFunction)
    {
        registerFunction(() => new ActivationForViewFetcher(), typeof(IActivationForViewFetcher));
    }
}

/// <summary>
/// A page is active from its Appearing event until its Disappearing event.
/// </summary>
public class ActivationForViewFetcher : IActivationForViewFetcher
{
    public int GetAffinityForView(Type view)
    {
        return typeof(Page).IsAssignableFrom(view) ? 10 : 0;
    }

    public IObservable<bool> GetActivationForView(IActivatableView view)
    {
        if (view is not Page page)
        {
            return Observable.Return(false);
        }

        var appearing = Observable.FromEvent<EventHandler, bool>(
            onNext => (_, _) => onNext(true),
            handler => page.Appearing += handler,
            handler => page.Appearing -= handler);
        var disappearing = Observable.FromEvent<EventHandler, bool>(
            onNext => (_, _) => onNext(false),
            handler => page.Disappearing += handler,
            handler => page.Disappearing -= handler);

        return appearing.Merge(disappearing).DistinctUntilChanged();
    }
}
